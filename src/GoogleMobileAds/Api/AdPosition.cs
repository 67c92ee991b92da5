/*
 * Declares the screen anchors where an ad can be placed, from the edges to the center.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the possible positions for ads.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
