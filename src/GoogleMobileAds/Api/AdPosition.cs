namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents where a banner ad should be positioned within the game's window.
    /// </summary>
    public enum AdPosition
    {
       /// <summary>
       /// Top is value zero, so an unset AdPosition means Top.
       /// </summary>
       Top,
        Bottom,
    }
}
