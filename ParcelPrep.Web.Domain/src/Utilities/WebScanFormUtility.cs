/*
 * Builds the body data and the header for a scan form from one Efn record, reading site details
 * through the Efn's subclient. The body holds a single entry whose mail volumes are keyed by
 * service-type description, translated through a mapping the caller supplies. The header formats
 * the shipment date and flattens the site address. The FkSubClient, FkSite, FkEfnScanForm and
 * FkEfnSummary navigation properties must be loaded, because they are dereferenced without null
 * checks.
 */
using System.Collections.Generic;
using System.Linq;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.ScanForm;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Utilities
{
    public static class WebScanFormUtility
    {
        public static ScanFormData GenerateScanFormDataFromEfn(Efn efn, Dictionary<string, string> serviceTypeDescriptionMapping)
        {
            return new ScanFormData
            {
                SiteName = efn.FkSubClient.FkSite.Name,
                ShipmentDate = efn.FkEfnScanForm.ShipmentDate,
                ScanFormBodies = new List<ScanFormBody>
                {
                    new ScanFormBody
                    {
                        ElectronicFileNumber = efn.ElectronicFileNumber,
                        MailVolumeByType = efn.FkEfnScanForm.FkEfnScanFormVolumes.ToDictionary(sfv => GetServiceTypeDescription(sfv.ServiceType, serviceTypeDescriptionMapping), 
                                                                                               sfv=> sfv.Volume)
                    }
                }
            };
        }


        public static ScanFormHeader GenerateScanFormHeader(Efn efn)
        {
            return new ScanFormHeader
            {
                ShipmentDate = efn.FkEfnSummary.ShipmentDate.ToString("M/dd/yyyy"),
                ShippedFromName = efn.FkSubClient.FkSite.Name,
                ShippedFromAddress = efn.FkSubClient.FkSite.AddressLineOne + (StringUtility.HasValue(efn.FkSubClient.FkSite.AddressLineTwo) ? "," : string.Empty) + efn.FkSubClient.FkSite.AddressLineTwo,
                ShippedFromCity = efn.FkSubClient.FkSite.City,
                ShippedFromState = efn.FkSubClient.FkSite.State,
                ShippedFromFullZip = efn.FkSubClient.FkSite.FullZip
            };
        }


        /// <summary>
        /// Falls back to the raw service type when the mapping has no entry, so unmapped codes
        /// still appear on the form.
        /// </summary>
        private static string GetServiceTypeDescription(string serviceType, Dictionary<string, string> serviceTypeDescriptionMapping)
        {
            string result = serviceType;
            if (serviceTypeDescriptionMapping.TryGetValue(serviceType, out string description))
            {
                result = description;
            }

            return result;
        }
    }
}
