/*
 * Summarises one electronic file number for a site and subclient, with its shipment date, entry
 * zip, package count and total cost and charge.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class EfnSummaryVM
    {
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public string ElectronicFileNumber { get; set; }
        public DateTime ShipmentDate { get; set; }
        public string EntryZip { get; set; }
        public int TotalPackages { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalCharge { get; set; }
    }
}
