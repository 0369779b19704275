/*
 * Describes one import package event; its local creation date is held as text, while the UTC
 * creation date is a DateTime.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{

    public class ImportPackageEventsVM
    {
        public int? Id { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string LocalCreatedDate { get; set; }
        public DateTime CreateDateUtc { get; set; }
    }
}
