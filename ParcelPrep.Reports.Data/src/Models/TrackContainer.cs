/*
 * Records one tracking event for a Container: an optional date plus description, location, ZIP and
 * code strings. Those strings have no length attribute, so they map to the provider's default,
 * such as nvarchar(max) on SQL Server.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class TrackContainer : Entity
    {
        public int FkContainerId { get; set; }
        
        public DateTime? EventDate { get; set; }
        
        public string EventDescription { get; set; }

        public string EventLocation { get; set; }
        
        public string EventZip { get; set; }
       
        public string EventCode { get; set; }

        public virtual Container FkContainer { get; set; }
    }
}
