/*
 * Records one container event as a status string and its UTC creation time.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class ContainerEventSummaryVM
    {
        public string Status { get; set; }
        public DateTime CreateDateUtc { get; set; }
    }
}
