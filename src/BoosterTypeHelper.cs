/// <summary>
/// Reports whether a toolkit type takes effect at once: TOOLKIT_MONSTER_HUNTER returns false, and
/// every other value returns true.
/// </summary>
public static class BoosterTypeHelper
{
    public static bool IsInstant(this ToolkitType type)
    {
        switch (type)
        {
         
            case ToolkitType.TOOLKIT_MONSTER_HUNTER:
                return false;
            default:
                return true;
        }
    }
}
