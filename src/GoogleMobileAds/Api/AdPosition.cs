namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used by the banner view to define where the ad is placed on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Aligned top and centered horizontally.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Aligned bottom and centered horizontally.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Aligned to the top-left corner of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Aligned to the top-right corner of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Aligned to the bottom-left corner of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Aligned to the bottom-right corner of the screen.
        /// </summary>
        BottomRight = 5
    }
}
