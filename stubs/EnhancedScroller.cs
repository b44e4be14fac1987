// Stand-in for the EnhancedScroller UI package (EnhancedUI.EnhancedScroller): component types only.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour { }
    public class EnhancedScrollerCellView : MonoBehaviour { }
}
