/*
 * Declares gender values, with Unknown first as the enum default.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a person's gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
