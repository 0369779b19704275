/*
 * Stores one sub-client's connection settings: OAuth client id and secret, a ten-character type,
 * an account number, separate merchant and platform permit details, and a subscription name. The
 * sub-client link is required. No uniqueness rule is set here, so a sub-client may hold several
 * connections.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationConnection : Entity
    {
        public int FkSubClientId { get; set; }

        [StringLength(100)]
        public string OAuthClientId { get; set; }

        /// <summary>
        /// The secret allows up to 300 characters, three times the limit on OAuthClientId.
        /// </summary>
        [StringLength(300)]
        public string OAuthSecret { get; set; }

        [StringLength(10)]
        public string Type { get; set; }

        [StringLength(50)]
        public string AccountNumber { get; set; }

        [StringLength(50)]
        public string MerchantEPA { get; set; }
        
        [StringLength(50)]
        public string MerchantPermitNumber { get; set; }

        [StringLength(50)]
        public string MerchantPermitZipCode { get; set; }

        [StringLength(50)]
        public string PlatformEPA { get; set; }
        
        [StringLength(50)]
        public string PlatformPermitNumber { get; set; }

        [StringLength(50)]
        public string PlatformPermitZipCode { get; set; }

        [StringLength(50)]
        public string QuantumViewSubscription { get; set; }

        public virtual SubClient FkSubClient { get; set; }
    }
}
