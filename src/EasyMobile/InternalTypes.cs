/*
 * Banner screen positions and BannerAdNetwork, a subset of six AdNetwork members.
 */
using EasyMobile.Internal;

namespace EasyMobile
{
    #region Enums

    /// <summary>
    /// Position of the banners in the screen.
    /// </summary>
    public enum BannerAdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    public enum BannerAdNetwork
    {
        /// <summary>
        /// Each value is copied from AdNetwork, so casting keeps the network, e.g.
        /// (AdNetwork)BannerAdNetwork.MoPub is AdNetwork.MoPub.
        /// </summary>
        None = AdNetwork.None,
        AdMob = AdNetwork.AdMob,
        AudienceNetwork = AdNetwork.AudienceNetwork,
        Heyzap = AdNetwork.Heyzap,
        IronSource = AdNetwork.IronSource,
        MoPub = AdNetwork.MoPub,
    }

    #endregion
}
