/*
 * Defines tracking-notification data as four entities. A TrackNotificationCategory groups carrier
 * event codes through CarrierEventCodeMapping rows, and both keys on those rows are nullable, so
 * either side may be absent. A TrackNotificationConfiguration belongs to a Client and picks its
 * categories through TrackNotificationCategoryMapping rows, a join entity whose two non-nullable
 * keys make both links required.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;

namespace ParcelPrep.Reports.Data.Models
{
    public class TrackNotificationCategory : Entity
    {
        [StringLength(80)]
        public string Name { get; set; }

        [StringLength(80)]
        public string Description { get; set; }

        public ICollection<CarrierEventCodeMapping> FkCarrierEventCodeMappings { get; set; } = new HashSet<CarrierEventCodeMapping>();
    }

    
    public class CarrierEventCodeMapping : Entity
    {
        public int? FkTrackNotificationCategoryId { get; set; }
        public TrackNotificationCategory? FkTrackNotificationCategory { get; set; }

        public int? FkCarrierEventCodeId { get; set; }
        public CarrierEventCode? FkCarrierEventCode { get; set; }
    }

    public class TrackNotificationConfiguration : Entity
    {
        /// <summary>
        /// Nullable and without a length limit, so custom content may be left out or may be long.
        /// </summary>
        public string? CustomContent { get; set; }

        [StringLength(50)] 
        public string LogoFileName { get; set; }

        public int FKClientId { get; set; }

        public Client FkClient { get; set; }

        /// <summary>
        /// Holds TrackNotificationCategoryMapping rows, which are the category links for this
        /// configuration.
        /// </summary>
        public ICollection<TrackNotificationCategoryMapping> FkCarrierEventCodeMappings { get; set; } = new HashSet<TrackNotificationCategoryMapping>();
    }

    public class TrackNotificationCategoryMapping : Entity
    {
        public int FkTrackNotificationConfigurationId { get; set; }
        public TrackNotificationConfiguration FkTrackNotificationConfiguration { get; set; }

        public int FkTrackNotificationCategoryId { get; set; }
        public TrackNotificationCategory FkTrackNotificationCategory { get; set; }
    }
}
