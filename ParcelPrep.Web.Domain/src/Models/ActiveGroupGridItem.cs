/*
 * Describes one row of the active group grid as an IGridItem. A row carries Id and ActiveGroupId
 * as separate values, and holds each date twice: as text for display and as a UTC DateTime value.
 */
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupGridItem : IGridItem
    {
        public int Id { get; set; }
        public int ActiveGroupId { get; set; }
        public string SiteName { get; set; } = null!;
        public string SubClientName { get; set; } = null!;
        public string ClientName { get; set; } = null!;
        /// <summary>
        /// These four dates are text that has already been formatted; nothing here converts them
        /// from the UTC fields below.
        /// </summary>
        public string LocalStartDate { get; set; } = null!;
        public string LocalEndDate { get; set; } = null!;
        public string LocalPublishedDate { get; set; } = null!;
        public string LocalCreatedDate { get; set; } = null!;
        public string FileName { get; set; } = null!;
        public string Description { get; set; } = null!;
        public bool IsPublished { get; set; }
        public bool IsActive { get; set; }
        public bool IsArchive { get; set; }
        /// <summary>
        /// Only start, create and end have DateTime values here; the published date exists only as
        /// text.
        /// </summary>
        public DateTime StartDateUTC { get; set; }
        public DateTime CreateDateUTC { get; set; }
        public DateTime EndDateUTC { get; set; }
    }
}
