namespace QuadaVia.SecondChance.CommLink
{
    /// <summary>
    /// The interactive user that ApiAccess.GetUserInfo found, sent with each post action.
    /// </summary>
    public class WhoAmI
    {
        public string UserGuid { get; set; }

        public string LoginName { get; set; }

        public string DisplayName { get; set; }
    }
}
