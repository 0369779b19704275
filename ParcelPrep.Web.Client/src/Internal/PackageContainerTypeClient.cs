/*
 * Fetches package container types from the server and turns them into dropdown items, filtered
 * either by an exact carrier and service type or by a service level that maps to fixed USPS
 * service and type combinations. Both list methods re-fetch the full list on every call, and any
 * exception or unsuccessful result makes them return an empty list. A separate key-to-value lookup
 * is fetched on first use and kept in a field, which GetPackageContainerTypeValue reads from then
 * on.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    public class PackageContainerTypeClient
    {
        private readonly HttpClient httpClient;

        /// <summary>
        /// Stays null until the first GetPackageContainerTypeValue call and is then reused for the
        /// life of this instance; if that first fetch is unsuccessful, an empty dictionary is
        /// cached and later calls return an empty string without fetching again.
        /// </summary>
        private Dictionary<string, string> _packageContainerTypeLookup;

        public PackageContainerTypeClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Matches carrier and service type with ordinal, case-sensitive equality, orders by
        /// SortOrder and maps Type to Value and Description to Text; an HTTP, JSON or null-body
        /// error is caught and gives an empty list.
        /// </summary>
        public async Task<List<SelectItemVM>> GetPackageContainerTypes(string carrier, string serviceType)
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            try
            {
                var packageContainerTypesResult = await GetPackageContainerTypes();
                if (packageContainerTypesResult.Succeeded)
                {
                    // For example, carrier "USPS" with service type "PRIORITY_MAIL" keeps only the
                    // rows that have both of those values, so a lowercase "usps" matches nothing.
                    result = packageContainerTypesResult.Data.Where(pct => pct.Carrier == carrier && pct.ServiceType == serviceType).OrderBy(pct => pct.SortOrder).Select(pct => new SelectItemVM() { Value = pct.Type, Text = pct.Description }).ToList();
                }
            }
            catch (Exception)
            {
                return new List<SelectItemVM>();
            }

            return result;
        }

        /// <summary>
        /// An unsuccessful fetch, or a service level that is not one of the four handled below,
        /// returns an empty list.
        /// </summary>
        public async Task<List<SelectItemVM>> GetPackageContainerTypesForServiceLevel(string serviceLevel)
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            try
            {
                var packageContainerTypesResult = await GetPackageContainerTypes();
                if (!packageContainerTypesResult.Succeeded)
                {
                    return result;
                }

                // GROUND gives PRIORITY_MAIL rows limited to PACKAGE and SOFT_PACK, TWO_DAY gives
                // all PRIORITY_MAIL_EXPRESS rows, THREE_DAY gives all PRIORITY_MAIL rows, and
                // OVERNIGHT gives only the PRIORITY_MAIL PACKAGE row.
                if (serviceLevel == "GROUND")
                {
                    result = packageContainerTypesResult.Data.Where(pct => pct.Carrier == "USPS" && pct.ServiceType == "PRIORITY_MAIL" && (pct.Type == "PACKAGE" || pct.Type == "SOFT_PACK")).OrderBy(pct => pct.SortOrder).Select(pct => new SelectItemVM() { Value = pct.Type, Text = pct.Description }).ToList();
                }
                else if (serviceLevel == "TWO_DAY")
                {
                    result = packageContainerTypesResult.Data.Where(pct => pct.Carrier == "USPS" && pct.ServiceType == "PRIORITY_MAIL_EXPRESS").OrderBy(pct => pct.SortOrder).Select(pct => new SelectItemVM() { Value = pct.Type, Text = pct.Description }).ToList();
                }
                else if (serviceLevel == "THREE_DAY")
                {
                    result = packageContainerTypesResult.Data.Where(pct => pct.Carrier == "USPS" && pct.ServiceType == "PRIORITY_MAIL").OrderBy(pct => pct.SortOrder).Select(pct => new SelectItemVM() { Value = pct.Type, Text = pct.Description }).ToList();
                }
                else if (serviceLevel == "OVERNIGHT")
                {
                    result = packageContainerTypesResult.Data.Where(pct => pct.Carrier == "USPS" && pct.ServiceType == "PRIORITY_MAIL" && pct.Type == "PACKAGE").OrderBy(pct => pct.SortOrder).Select(pct => new SelectItemVM() { Value = pct.Type, Text = pct.Description }).ToList();
                }
            }
            catch (Exception)
            {
                return new List<SelectItemVM>();
            }

            return result;
        }

        /// <summary>
        /// Returns the mapped value, or an empty string for an unknown key; null is swapped for an
        /// empty key because Dictionary.TryGetValue throws on a null key.
        /// </summary>
        public async Task<string> GetPackageContainerTypeValue(string packageContainerType) {
            if (_packageContainerTypeLookup == null)
            {
                _packageContainerTypeLookup = await GetPackageContainerTypeLookup();
            }

            return _packageContainerTypeLookup.TryGetValue(packageContainerType ?? string.Empty, out string value) ? value : string.Empty;
        }

        /// <summary>
        /// Reads the body as a Result whatever the HTTP status is; a null or malformed body throws
        /// in the callers, and their catch blocks turn it into an empty list.
        /// </summary>
        private async Task<Result<List<PackageContainerTypeVM>>> GetPackageContainerTypes()
        {
            var response = await httpClient.GetAsync($"PackageContainerType/GetPackageContainerTypes");
            return await response.Content.ReadFromJsonAsync<Result<List<PackageContainerTypeVM>>>();
        }

        public async Task<Dictionary<string, string>> GetPackageContainerTypeLookup()
        {
            Dictionary<string, string> packageContainerTypeLookup = new Dictionary<string, string>();

            var response = await httpClient.GetAsync($"PackageContainerType/GetPackageContainerTypeLookup");
            // A null body is replaced by a default Result so that reading Succeeded does not
            // throw; HTTP and JSON exceptions here are not caught and reach the caller.
            var result = await response.Content.ReadFromJsonAsync<Result<Dictionary<string, string>>>() ?? new Result<Dictionary<string, string>>();
            if (result.Succeeded)
            {
                packageContainerTypeLookup = result.Data;
            }

            return packageContainerTypeLookup;
        }
    }
}
