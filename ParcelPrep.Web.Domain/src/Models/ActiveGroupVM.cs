/*
 * Describes one active group for display: optional client, site and subclient keys with their
 * names, plus file name, type, author, publish flag, and start, publish and creation times.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupVM
    {
        public int Id { get; set; }
        public int? FkClientId { get; set; }
        public int? FkSiteId { get; set; }
        public int? FkSubClientId { get; set; }
        public string SiteName { get; set; }
        public string SubclientName { get; set; }
        public string ClientName { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string Type { get; set; }
        public string AddedBy { get; set; }
        public bool IsPublished { get; set; }
        public DateTime StartDateUtc { get; set; }
        public DateTime LocalStartDate { get; set; }
        public DateTime PublishDateUtc { get; set; }
        /// <summary>
        /// Set to the current UTC time when the object is constructed, unless it is overwritten.
        /// </summary>
        public DateTime CreateDateUtc { get; set; } = DateTime.UtcNow;
    }
}
