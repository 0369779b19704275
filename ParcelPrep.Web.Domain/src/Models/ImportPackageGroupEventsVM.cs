/*
 * Describes one import package group event: a message, a status, an optional local time, and a UTC
 * time stamped at construction.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{

    public class ImportPackageGroupEventsVM
    {
        public int? Id { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
        public DateTime? LocalCreatedDate { get; set; }
        public DateTime CreateDateUTC { get; set; } = DateTime.UtcNow;
    }
}
