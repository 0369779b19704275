/*
 * Stores tracking data for a Package. TrackPackage holds an event's date, description, location,
 * ZIP and code, may point to a CarrierEventCode, and owns TrackPackageEvent rows. Each
 * TrackPackageEvent carries a type, status, source and description, must belong to one
 * TrackPackage, and may reference a WebJobEvent.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class TrackPackage : Entity
    {
        /// <summary>
        /// Starts the event collection empty so that new instances can take events before EF Core
        /// loads any.
        /// </summary>
        public TrackPackage() 
        {
            FkTrackPackageEvents = new HashSet<TrackPackageEvent>();
        }

        public int FkPackageId { get; set; }
        /// <summary>
        /// Nullable, so a tracking row can exist without a linked carrier event code.
        /// </summary>
        public int? FkCarrierEventCodeId { get; set; }
        public DateTime? EventDate { get; set; }
        
        public string? EventDescription { get; set; }

        public string? EventLocation { get; set; }
        
        public string? EventZip { get; set; }
       
        public string? EventCode { get; set; }

        public virtual ICollection<TrackPackageEvent> FkTrackPackageEvents { get; set; }
        public virtual Package FkPackage { get; set; }
        public virtual CarrierEventCode? FkCarrierEventCode { get; set; }
    }

    public class TrackPackageEvent : Entity
    {
        public int FkTrackPackageId { get; set; }
        /// <summary>
        /// The nullable key makes the WebJobEvent link optional at the database level.
        /// </summary>
        public int? FkWebJobEventId { get; set; }
        [StringLength(50)]
        public string Type { get; set; }
        [StringLength(50)]
        public string Status { get; set; }
        [StringLength(50)]
        public string Source { get; set; }
        [StringLength(100)]
        public string Description { get; set; }

        public virtual TrackPackage FkTrackPackage { get; set; } = null!;
        public virtual WebJobEvent FkWebJobEvent { get; set; } = null!;
    }

}
