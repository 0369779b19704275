/*
 * Summarises a container for display. Its open time, close time and current status are derived
 * from the list of events each time they are read, and nothing is stored for them.
 */
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParcelPrep.Web.Domain.Models
{
    public class ContainerSummaryVM
    {

        public int Id { get; set; }
        public string UspsContainerId { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay => DisplayModelUtility.GetServiceTypeDisplayValue(this.ServiceType);
        public string ContainerType { get; set; }
        public string ContainerTypeDisplay => DisplayModelUtility.GetContainerTypeDisplayValue(this.ContainerType);
        public string BinCode { get; set; }

        /// <summary>
        /// Takes the first event in list order whose Status equals ACTIVE exactly, since the
        /// comparison is case-sensitive; the result is null when the list is null or holds no such
        /// event.
        /// </summary>
        public DateTime? OpenDateTimeUtc => this.ContainerEvents?.Where(ce => ce.Status == "ACTIVE")?.FirstOrDefault()?.CreateDateUtc;
        public DateTime? CloseDateTimeUtc => this.ContainerEvents?.Where(ce => ce.Status == "CLOSED")?.FirstOrDefault()?.CreateDateUtc;

        /// <summary>
        /// The newest event by CreateDateUtc supplies the status; OrderByDescending is stable, so
        /// when two times tie, the entry earlier in the list wins. A null or empty list yields an
        /// empty string.
        /// </summary>
        public string Status => this.ContainerEvents?.OrderByDescending(ce => ce.CreateDateUtc)?.FirstOrDefault()?.Status ?? string.Empty;
        public List<ContainerEventSummaryVM> ContainerEvents { get; set; }

        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public decimal WeightInOunces { get; set; }
    }
}
