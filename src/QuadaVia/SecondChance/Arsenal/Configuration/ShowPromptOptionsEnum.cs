namespace QuadaVia.SecondChance.Arsenal.Configuration
{
    /// <summary>
    /// Mirrors the values of Rpc Settings.Types.ShowPromptOption, which the server sends.
    /// </summary>
    public enum ShowPromptOptionsEnum
    {
        ShowPromptOptionEnum_None = 0,
        ShowPromptOptionEnum_KnownBadOnly = 1,
        ShowPromptOptionEnum_KnownBadAndUnknown = 2,
        ShowPromptOptionEnum_AllLinks = 3,
        ShowPromptOptionEnum_ObserverMode = 4
    }
}
