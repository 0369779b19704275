// Stand-in for the maker's common library: the address verification client (VerifyConfirm, CASS).
// It checks the address it is given: street, city, state and zip present, the state a two-letter
// code, the zip 5 or 9 digits; the certified address is the given one, trimmed and in capitals.
using System.Text.RegularExpressions;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Models.VerifyConfirm;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Verifies addresses from their own fields. DEL_IDX is 54 for a valid address with a 5-digit
    /// zip, 60 with a 9-digit zip, and 10 for an address that fails, whose problems are in
    /// MSG3_ERROR_STAT. Residence (RDI) cannot be told from the fields and is left unset.
    /// </summary>
    public class VerifyConfirmApiClient : IVerifyConfirmApiClient
    {
        public Task<ProcessAddressResponse> ProcessAddressAsync(ProcessAddressRequest request)
        {
            string Clean(string value) => Regex.Replace(value ?? string.Empty, @"\s+", " ").Trim().ToUpperInvariant();
            var problems = new List<string>();
            var primary = Clean(request.PrimaryAddress);
            var city = Clean(request.City);
            var state = Clean(request.State);
            var zip = Regex.Replace(request.Zip ?? string.Empty, @"[\s-]", string.Empty);
            if (primary.Length == 0)
            {
                problems.Add("Street address is required.");
            }

            if (city.Length == 0)
            {
                problems.Add("City is required.");
            }

            if (state.Length == 0)
            {
                problems.Add("State is required.");
            }
            else if (!State.States.Contains(state))
            {
                problems.Add($"State '{state}' is not a two-letter state code.");
            }

            if (zip.Length == 0)
            {
                problems.Add("Zip code is required.");
            }
            else if (!Regex.IsMatch(zip, @"^(\d{5}|\d{9})$"))
            {
                problems.Add($"Zip code '{request.Zip}' is not 5 or 9 digits.");
            }

            var valid = problems.Count == 0;
            var isPoBox = Regex.IsMatch(primary, @"^(P\.?\s?O\.?\s?BOX|POST OFFICE BOX)\b");
            return Task.FromResult(new ProcessAddressResponse
            {
                Name = Clean(request.Name),
                DEL_IDX = !valid ? 10 : zip.Length == 9 ? 60 : 54,
                MSG3_ERROR_STAT = valid ? (zip.Length == 9 ? "Address verified." : "Address verified; no ZIP+4 given.") : string.Join(" ", problems),
                CASS = new CassResult
                {
                    ErrStat = valid ? string.Empty : "E",
                    Primary_Address = primary,
                    Secondary_Address = Clean(request.SecondaryAddress),
                    City = city,
                    State = state,
                    Zip5 = zip.Length >= 5 ? zip[..5] : zip,
                    Zip4 = zip.Length == 9 ? zip[5..] : string.Empty,
                    Address_Type = isPoBox ? "P" : "S",
                    RDI_Indicator = isPoBox ? "N" : null
                }
            });
        }

        /// <summary>
        /// The group request carries no addresses, so there is nothing to verify.
        /// </summary>
        public Task<ProcessAddressGroupResponse> ProcessAddressGroupAsync(ProcessAddressGroupRequest request)
        {
            return Task.FromResult(new ProcessAddressGroupResponse());
        }
    }
}
