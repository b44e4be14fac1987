/// <summary>
/// Builds the chapter unlock prompt, for example "Unlock it for 1000 coins?"
/// </summary>
public static class StringConstrain
{
    public static string UnlockMapConfirmTitleFormat(int chapter)
    {
        return string.Format("Unlock chapter {0}", chapter);
    }

    public static string UnlockMapConfirmMsgFormat(int price)
    {
        return string.Format("Unlock it for {0} coins?", price);
    }
}
