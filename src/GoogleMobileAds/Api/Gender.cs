namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an ad targeting gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so an unset Gender defaults to it.
        /// </summary>
        Unknown = 0,
        Male,
        Female
    }
}
