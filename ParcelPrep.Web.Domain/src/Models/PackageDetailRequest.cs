/*
 * Carries package detail search inputs: site, subclient and tracking number text, a start and end
 * date, a skip count and a display type.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{

    public class PackageDetailRequest
    {
        public string SiteNames { get; set; }

        public string SubClientNames { get; set; }

        public string TrackingNumbers { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
        public int Skip { get; set; }
        public DisplayType DisplayType { get; set; }
    }
}
