/*
 * WebJob holds a job's group, type, description, enabled flag, time zone and file path, and owns
 * WebJobEvent rows. Each WebJobEvent carries a name, a description, a status, a record count and a
 * message of up to 500 characters, and must reference one WebJob through FkWebJobId.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class WebJob : Entity
    {
        /// <summary>
        /// Starts the collection empty, so the nullable property is non-null on new instances.
        /// </summary>
        public WebJob() 
        {
            FkWebJobEventId = new HashSet<WebJobEvent>();
        }
        [StringLength(50)]
        public string? JobGroupId { get; set; }
        [StringLength(50)]
        public string? JobGroupName { get; set; }
        [StringLength(50)]
        public string? JobType { get; set; }
        [StringLength(100)]
        public string? JobDescription { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Has no length attribute, so unlike the strings around it, it maps to the provider's
        /// unbounded string type.
        /// </summary>
        public string? TimeZone { get; set; }

        [StringLength(100)]
        public string? FilePath { get; set; }

        public virtual ICollection<WebJobEvent>? FkWebJobEventId { get; set; }
    }

    public class WebJobEvent : Entity
    {
        public int FkWebJobId { get; set; }
        /// <summary>
        /// No navigation here matches this name, so by convention EF Core maps it as a plain
        /// nullable column rather than as a foreign key.
        /// </summary>
        public int? WebJobEventStartId { get; set; }
        [StringLength(50)]
        public string? Name { get; set; }
        [StringLength(100)]
        public string? Description { get; set; }
        [StringLength(50)]
        public string? Status { get; set; }
        public int TotalRecords { get; set; }
        [StringLength(500)]
        public string? Message { get; set; }

        public virtual WebJob? FkWebJob { get; set; } = null!;
    }
}
