using System;

namespace GoogleMobileAds.Api
{
    using Common;

    /* A banner ad can be displayed on the top or bottom of the screen */
    public enum AdPosition
    {
        /// <summary>
        /// Top is first, so an unassigned AdPosition field reads as Top.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    /* Enum mapping to Gender values specified in the AdMob API */
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so an unassigned Gender field reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
