using System;
using EasyMobile.Internal;
using EasyMobile.Internal.Monetization;
using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// Marks which ad network the ad is or should be served.
    /// </summary>
    public enum AdNetwork
    {
        /// <summary>
        /// BannerAdNetwork takes its values from these members, so reordering here also renumbers
        /// that enum.
        /// </summary>
        None,
        AdColony,
        AdMob,
        AudienceNetwork,
        Chartboost,
        Heyzap,
        IronSource,
        MoPub,
        TapJoy,
        UnityAds,
    }

    public enum EEACountries
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None,
        AT, // Austria
        BE, // Belgium
        BG, // Bulgaria
        HR, // Croatia
        CY, // Cyprus
        CZ, // Czech Republic
        DK, // Denmark
        EE, // Estonia
        FI, // Finland
        FR, // France
        DE, // Germany
        GR, // Greece
        HU, // Hungary
        IE, // Ireland
        IT, // Italy
        LV, // Latvia
        LT, // Lithuania
        LU, // Luxembourg
        MT, // Malta
        NL, // Netherlands
        PL, // Poland
        PT, // Portugal
        RO, // Romania
        SK, // Slovakia
        SI, // Slovenia
        ES, // Spain
        SE, // Sweden
        GB, // United Kingdom of Great Britain and Northern Ireland
        GF, // French Guyana
        PF, // Frence Polynesia
        TF, // French Souther and Antartic Lands
        /// <summary>
        /// EL appears alongside GR, and UK alongside GB, so either code for the same country
        /// matches.
        /// </summary>
        EL, // Greece
        UK, // United Kindom
        IS, // Iceland
        LI, // Liechtenstein
        NO, // Norway
        CH, // Switzerland
        AL, // Albania
        BA, // Bosnia and Herzegovina
        MK, // Macedonia
        XK, // Kosovo
        ME, // Montenegro
        RS, // Republic of Serbia
        TR, // Turkey
    }

    public enum EEARegionStatus
    {
        /// <summary>
        /// Unknown comes first, so a default-initialized status reads as Unknown until a check sets
        /// it.
        /// </summary>
        Unknown,
        InEEA,
        NotInEEA,
    }

    public enum EEARegionValidationMethods
    {
        GoogleService,
        Telephony,
        Timezone,
        Locale
    }

    public enum ConsentStatus
    {
        /// <summary>
        /// The data privacy consent is Unknown. User has not made a choice yet.
        /// </summary>
        Unknown,

        /// <summary>
        /// The data privacy consent is Granted.
        /// </summary>
        Granted,

        /// <summary>
        /// The data privacy consent is Revoked.
        /// </summary>
        Revoked,
    }

    /// <summary>
    /// Specify the types of ad supported by the application.
    /// </summary>
    public enum AdType
    {
        Banner,
        Interstitial,
        Rewarded
    }

    /// <summary>
    /// Orientation of the ads supported by the application.
    /// </summary>
    public enum AdOrientation
    {
        AdOrientationPortrait,
        AdOrientationLandscape,
        AdOrientationAll
    }

    /// <summary>
    /// Children treatment options used to determine whether the ad request from your application 
    /// should be ad targeting to children or not.
    /// </summary>
    /// <remarks>
    /// AdMob, AudienceNetwork, IronSource, and TapJoy support this option for now.
    /// </remarks>
    public enum AdChildDirectedTreatment
    {
        /// <summary>
        /// Unspecified comes first, so an unset setting requests neither treatment.
        /// </summary>
        Unspecified,
        Yes,
        No
    }

    /// <summary>
    /// Determines how EasyMobile will automatically load ads after initialization.
    /// Applicable to: Banner ads, Interstitial ad, Rewarded ads.
    /// </summary>
    public enum AutoAdLoadingMode
    {
        /// <summary>
        /// None is the default value, so automatic loading stays off unless chosen.
        /// </summary>
        None,
        /// <summary>
        /// EasyMobile will automatically load default ads (defined in the Unified Ad Units) for the selected
        /// ad network for later use.
        /// </summary>
        LoadDefaultAds,
        /// <summary>
        /// EasyMobile will automatically load all the defined placements' ads (in the Settings tab).
        /// </summary>
        LoadAllDefinedPlacements,
    }

    public enum ClipPlayerScaleMode
    {
        None,
        AutoHeight,
        AutoWidth,
    }

    /// <summary>
    /// As a struct it is copied on assignment. Unset strings are null and isHidden is false.
    /// </summary>
    public struct GiphyUploadParams
    {
        /// <summary>
        /// Path to a local file.
        /// </summary>
        public string localImagePath;

        /// <summary>
        /// Source URL of the remote Image. Both source_image_url and file cannot be specified at the same time.
        /// </summary>
        public string sourceImageUrl;

        /// <summary>
        /// Comma-seperated list of tags.
        /// </summary>
        public string tags;

        /// <summary>
        /// Source post URL. Post or Page URL that embeds this content (used for attribution)
        /// </summary>
        public string sourcePostUrl;

        /// <summary>
        /// Optional, supply this argument to make the media visible only through a direct link.
        /// </summary>
        public bool isHidden;
    }

    #region ENUMS - CONSTS

    /// <summary>
    /// The names of the game services constants.
    /// These constants are used as references to Achievements and Lederboards.
    /// </summary>
    public static class EM_GameServicesConstants
    {
        /// <summary>
        /// These are display names, not IDs. Each pairs with the same achievement's field in
        /// EM_GPGSIds.
        /// </summary>
        public const string Achievement_Death_Tower_explorer = "Death Tower explorer";
        public const string Achievement_Expert_agent = "Expert agent";
        public const string Achievement_Kill_them_all = "Kill them all";
        public const string Achievement_City_explorer = "City explorer";
        public const string Achievement_Jungle_Explorer = "Jungle Explorer";
        public const string Achievement_Rookie_agent = "Rookie agent";
        public const string Achievement_Earth_explorer = "Earth explorer";
        public const string Achievement_Dont_look_back = "Don't look back";
        public const string Achievement_Never_look_back = "Never look back";
        public const string Achievement_Unfriendly_Fire = "Unfriendly Fire";
        public const string Achievement_GBI_agent = "GBI agent";
        public const string Achievement_License_to_kill = "License to kill";
    }

    /// <summary>
    /// Type of the saved data to source from, use ReadCacheOrNetwork to
    /// read from cache first with a fallback to network, useful when offline.
    /// Use ReadNetworkOnly to always return the most up to date saved game.
    /// </summary>
    public enum GPGSSavedGameDataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    /// <summary>
    /// Represents the android store the IAP Product should be or is configured against
    ///  for purchasing.
    /// </summary>
    public enum IAPAndroidStore
    {
        /// <summary>
        /// The product for android store Google Play.
        /// </summary>
        GooglePlay,

        /// <summary>
        /// The product for android store Amazon App Store.
        /// </summary>
        AmazonAppStore,

        /// <summary>
        /// The product for android store Cloud MOOLAH.
        /// </summary>
        CloudMoolah,

        /// <summary>
        /// The product for android store Samsung Apps.
        /// </summary>
        SamsungApps,

        /// <summary>
        /// The product for android store Xiaomi MiPay.
        /// </summary>
        XiaomiMiPay,
        /// <summary>
        /// NotSpecified is last, at 5, so an unset field of this type is GooglePlay. IAPStore
        /// shares values 0 to 4 with this enum but uses 5 for MacAppStore, so a cast carries only
        /// the first five stores across.
        /// </summary>
        NotSpecified,
    }

    /// <summary>
    /// Represents the IAP product type.
    /// </summary>
    public enum IAPProductType
    {
        /// <summary>
        /// Consumable is the value of an unset field.
        /// </summary>
        Consumable,
        NonConsumable,
        Subscription,
    }

    /// <summary>
    /// Represents the store of the IAPProduct should be configured against in Unity IAP.
    /// </summary>
    public enum IAPStore
    {
        /// <summary>
        /// The product for android store Google Play.
        /// </summary>
        GooglePlay,

        /// <summary>
        /// The product for android store Amazon App Store.
        /// </summary>
        AmazonAppStore,

        /// <summary>
        /// The product for android store Cloud MOOLAH.
        /// </summary>
        CloudMoolah,

        /// <summary>
        /// The product for android store Samsung Apps.
        /// </summary>
        SamsungApps,

        /// <summary>
        /// The product for android store Xiaomi MiPay.
        /// </summary>
        XiaomiMiPay,

        /// <summary>
        /// The product for Mac Store.
        /// </summary>
        MacAppStore,

        /// <summary>
        /// The product for Apple iOS Store.
        /// </summary>
        AppleAppStore,

        /// <summary>
        /// The product for Windows Store.
        /// </summary>
        WinRT,

        /// <summary>
        /// The product for the Tizen Store.
        /// </summary>
        TizenStore,

        /// <summary>
        /// The product for Facebook Store.Applicable for HTML platform only.
        /// </summary>
        FacebookStore,
    }

    #endregion
}
