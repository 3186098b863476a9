using System;

namespace EasyMobile
{
    /// <summary>
    /// Grant and revoke are the only changes declared. DataPrivacyConsentUpdated passes the new
    /// ConsentStatus to subscribers.
    /// </summary>
    public interface IConsentRequirable
    {
        /// <summary>
        /// Occurs when the data privacy consent is updated.
        /// </summary>
        event Action<ConsentStatus> DataPrivacyConsentUpdated;

        /// <summary>
        /// Gets the data privacy consent status.
        /// </summary>
        /// <value>The data privacy consent.</value>
        ConsentStatus DataPrivacyConsent { get; }

        /// <summary>
        /// Grants the data privacy consent.
        /// </summary>
        void GrantDataPrivacyConsent();

        /// <summary>
        /// Revokes the data privacy consent.
        /// </summary>
        void RevokeDataPrivacyConsent();
    }
}
