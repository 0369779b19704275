/*
 * Describes one shipping container row for reporting: identifiers, carrier and service labels,
 * label output, weights and money. It links optionally to a rate, a bin and a site, since all
 * three keys are nullable. Its three collections hold the tracking records, events and packages
 * that point back to it.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class Container : Entity
    {
        /// <summary>
        /// FkBinId, FkRateId and FkSiteId pair with FkBin, FkRate and FkSite by adding Id to the
        /// navigation name. A null key means that link is absent.
        /// </summary>
        public int? FkBinId { get; set; }
        
        public int? FkRateId { get; set; }
        
        public int? FkSiteId { get; set; }
        
        [StringLength(36)]
        public string ContainerIdCosmos { get; set; }

        [StringLength(50)]
        public string UspsContainerId { get; set; }

        [StringLength(50)]
        public string ClientName { get; set; }

        [StringLength(50)]
        public string SiteName { get; set; }

        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

        [StringLength(50)]
        public string ContainerType { get; set; }

        /// <summary>
        /// This is nullable, so a missing category stays null instead of becoming 0.
        /// </summary>
        public int? ProcessingCategory { get; set; }

        [StringLength(24)]
        public string MailerId { get; set; }

        [StringLength(50)]
        public string LabelType { get; set; }

        [StringLength(50)]
        public string TrackingNumber { get; set; }

        [StringLength(50)]
        public string FormattedTrackingNumber { get; set; }

        [StringLength(50)]
        public string HumanReadableTrackingNumber { get; set; }

        public int Zone { get; set; }

        public int Sequence { get; set; }

        /// <summary>
        /// No StringLength is set here, so the column has no length limit. The same holds for Zpl,
        /// Base64Label and ErrorLabelMessage.
        /// </summary>
        public string SerialNumber { get; set; }
        
        public bool IsEodProcessed { get; set; }

        /// <summary>
        /// Ounces and pounds are stored as separate columns, and nothing in this class keeps them
        /// in step. A writer must set both, for example 32 and 2.
        /// </summary>
        [Precision(18, 2)]
        public decimal WeightInOunces { get; set; }

        [Precision(18, 2)]
        public decimal WeightInPounds { get; set; }

        [Precision(18, 2)]
        public decimal BillingWeight { get; set; }

        [Precision(18, 2)]
        public decimal Cost { get; set; }

        [Precision(18, 2)]
        public decimal Charge { get; set; }

        public string Zpl { get; set; }

        public string Base64Label { get; set; }

        public string ErrorLabelMessage { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber { get; set; }
        
        /// <summary>
        /// This plain DateTime has no initializer, so an unset value is DateTime.MinValue.
        /// CreateDateUtc from Entity, by contrast, starts at the current UTC time.
        /// </summary>
        public DateTime LocalCreateDateCosmos { get; set; }

        public DateTime CreateDateUtcCosmos { get; set; }

        public virtual Rate FkRate { get; set; }

        public virtual Bin FkBin { get; set; }

        public virtual Site FkSite { get; set; }
        
        /// <summary>
        /// The collections start as empty HashSets, so code can add to a new container without a
        /// null check. Entity does not override Equals, so the sets compare items by reference.
        /// </summary>
        public virtual ICollection<TrackContainer> FkTrackContainers { get; set; } = new HashSet<TrackContainer>();
        
        public virtual ICollection<ContainerEvent> FkContainerEvents { get; set; } = new HashSet<ContainerEvent>();
        
        public virtual ICollection<Package> FkPackages { get; set; } = new HashSet<Package>();
    }
}
