/*
 * Loads service types from the server and turns them into select list items for one carrier.
 * InnerGetServiceTypes makes the request and replaces any exception with a newly constructed
 * result. GetServiceTypes then filters the returned list by carrier, rate type bit mask and
 * enabled flag, and maps each match to a value and text pair.
 */
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Web.Client
{
    public class ServiceTypesClient
    {
        private HttpClient httpClient;
        private readonly IJSRuntime JS;

        public ServiceTypesClient(HttpClient httpClient, IJSRuntime jS)
        {
            this.httpClient = httpClient;
            JS = jS;
        }

        public async Task<Result<List<ServiceTypeVM>>> InnerGetServiceTypes(bool isContainerType)
        {
            try
            {
                var response = await this.httpClient.GetAsync($"ServiceType/GetServiceTypes?isContainerType={isContainerType}");
                return await response.Content.ReadFromJsonAsync<Result<List<ServiceTypeVM>>>();
            }
            catch (Exception)
            {
                // Network and deserialization errors do not reach callers; they receive this
                // freshly constructed result instead.
                return new Result<List<ServiceTypeVM>>();
            }
        }

        public async Task<List<SelectItemVM>> GetServiceTypes(string carrier, RateType rateType = RateType.None, bool isContainerType = false, bool isEnabledOnly = true)
        {
            var result = new List<SelectItemVM>();

            var response = await InnerGetServiceTypes(isContainerType);

            // When the call did not succeed, the empty list created above is returned, never null.
            if (response.Succeeded)
            {
                result = response.Data.Where(x =>
                {
                    // RateTypesMask holds one bit per rate type. For a rate type with value 2 the
                    // test is mask & 4, so a mask of 5 (binary 101) passes and 3 (binary 011) does
                    // not. RateType.None skips the bit test, and the carrier must match exactly.
                    if (x.Carrier == carrier
                        && (rateType == RateType.None || (x.RateTypesMask & (1 << (int)rateType)) != 0)
                        && (!isEnabledOnly || x.IsEnabled))
                    {
                        return true;
                    }

                    return false;
                }
                ).Select(x =>
                {
                    return new SelectItemVM() { Value = x.Type, Text = x.Description };
                }).ToList();
            }

            return result;
        }
    }
}
