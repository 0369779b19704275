/*
 * Holds one carrier integration connection for a sub client: credentials, account and permit
 * details, and flags for using master carrier accounts.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class IntegrationConnectionVM
    {
        public int? Id { get; set; }
        public string SubClientName { get; set; }
        public string OAuthClientId { get; set; }
        public string OAuthSecret { get; set; }
        /// <summary>
        /// Type is the only required field, so validation fails when it is null, empty or
        /// whitespace.
        /// </summary>
        [Required]
        public string Type { get; set; }
        public bool? UseEPA { get; set; }
        public string AccountNumber { get; set; }
        public string MerchantEPA { get; set; }
        public string MerchantPermitNumber { get; set; }
        public string MerchantPermitZipCode { get; set; }
        public string PlatformEPA { get; set; }
        public string PlatformPermitNumber { get; set; }
        public string PlatformPermitZipCode { get; set; }
        public string QuantumViewSubscription { get; set; }
        public bool UseMasterUPSAccount { get; set; }
        public bool UseMasterUSPSAccount { get; set; }
        public bool UseMasterFedExAccount { get; set; }

        public string BaseUrl { get; set; }

        /// <summary>
        /// Defaults to the UTC time the instance is built, unless a caller or binder sets it.
        /// </summary>
        public DateTime CreateDateUtc { get; set; } = DateTime.UtcNow;

    }
}
