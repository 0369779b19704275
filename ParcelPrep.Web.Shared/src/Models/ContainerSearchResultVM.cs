/*
 * Describes a container search result, its tracking events and the packages inside it. Tracking
 * links and service display text are not stored. Each read computes them through
 * DisplayModelUtility from Carrier, TrackingNumber and ServiceType, so they follow any change to
 * those values.
 */
using System.Collections.Generic;

namespace ParcelPrep.Web.Shared.Models
{
    public class ContainerSearchResultVM
    {
        public string UspsContainerId { get; set; }
        public string ClientName { get; set; }
        public string SiteName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ContainerType { get; set; }
        public string Status { get; set; }
        public string BinCode { get; set; }
        public string DropShipSiteKey { get; set; }
        public string DropShipSiteDescription { get; set; }
        public string DropShipSiteCSZ { get; set; }
        public string DestinationType { get; set; }
        public System.DateTime? LastKnownDate { get; set; }
        public string LastKnownDesc { get; set; }
        public string LastKnownLocation { get; set; }
        public string LastKnownZip { get; set; }
        public System.DateTime? ManifestDate { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Empty unless Carrier is exactly USPS, UPS or FEDEX. For example, Carrier "ups" gives an
        /// empty link even when a tracking number is present.
        /// </summary>
        public string TrackingUrl
        {
            get { return DisplayModelUtility.GetTrackingUrl(Carrier, TrackingNumber); }
        }
        public int Zone { get; set; }
        public decimal WeightInOunces { get; set; }
        public decimal BillingWeight { get; set; }
        public int PiecesInContainer { get; set; }

        /// <summary>
        /// Both lists start empty, so a result built without events or packages can be enumerated
        /// with no null check, unless a caller sets them to null.
        /// </summary>
        public List<ContainerSearchEventVM> Events { get; set; } = new List<ContainerSearchEventVM>();
        public List<ContainerSearchPackagesVM> Packages { get; set; } = new List<ContainerSearchPackagesVM>();
    }

    public class ContainerSearchEventVM
    {
        public string EventType { get; set; }
        public string EventDescription { get; set; }
        public System.DateTime EventDate { get; set; }
        public string EventLocation { get; set; }
        public string EventStatus { get; set; }
    }

    public class ContainerSearchPackagesVM
    {
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        /// <summary>
        /// "PARCEL_SELECT" shows "Parcel Select", while null or unrecognised codes such as
        /// "parcel_select" show an empty string.
        /// </summary>
        public string ServiceTypeDisplay
        {
            get { return DisplayModelUtility.GetServiceTypeDisplayValue(ServiceType); }
        }
        public string TrackingUrl
        {
            get { return DisplayModelUtility.GetTrackingUrl(Carrier, TrackingNumber); }
        }
        public System.DateTime LastKnownDate { get; set; }
        public string LastKnownDesc { get; set; }
        public string LastKnownLocation { get; set; }
        public string LastKnownZip { get; set; }
    }
}
