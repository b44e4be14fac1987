using UnityEngine;


namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This delegate is called when the scroller is resized.
    /// </summary>
    public delegate void ScrollerScrolledDelegate(
        EnhancedScroller scroller,
        Vector2 val,
        float scrollPosition);

    /// <summary>
    /// This delegate is called when the tweening state changes.
    /// </summary>
    public delegate void ScrollerTweeningChangedDelegate(
        EnhancedScroller scroller,
        bool tweening);

    /// <summary>
    /// This delegate is called when the scroller begins or stops scrolling.
    /// </summary>
    public delegate void ScrollerScrollingChangedDelegate(
        EnhancedScroller scroller,
        bool scrolling);

    /// <summary>
    /// This delegate is called when the scroller snaps.
    /// </summary>
    public delegate void ScrollerSnappedDelegate(
        EnhancedScroller scroller,
        int cellIndex,
        int dataIndex);

    /// <summary>
    /// This delegate is called when the cell becomes visible or invisible.
    /// </summary>
    public delegate void CellViewVisibilityChangedDelegate(
        EnhancedScrollerCellView cellView);
}
