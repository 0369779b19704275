// Stand-in for the maker's common library: the UPS and FedEx shipping clients' cancellation. A
// cancellation is accepted from the request's own values: a tracking number of the carrier's form and,
// for FedEx, the account and its OAuth client.
using System.Text.RegularExpressions;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.FedEx.Shipment;
using DaldeZoCore.Integrations.Models.UPS;

namespace DaldeZoCore.Services
{
    public class UpsIntegrationShippingProcessor : IUpsIntegrationShippingProcessor
    {
        public Task<UpsCancelShipmentResponse> CancelShipment(string subClientName, string clientId, string clientSecret, string trackingNumber)
        {
            bool valid = !string.IsNullOrWhiteSpace(subClientName) && Regex.IsMatch(trackingNumber ?? string.Empty, "^1Z[0-9A-Z]{16}$");
            return Task.FromResult(new UpsCancelShipmentResponse { IsCancelled = valid });
        }
    }

    public class FedExIntegrationShippingProcessor : IFedExIntegrationShippingProcessor
    {
        public Task<FedExCancelShipmentResponse> CancelShipment(string trackingNumber, string accountNumber, string clientId, string clientSecret)
        {
            bool valid = Regex.IsMatch(trackingNumber ?? string.Empty, "^[0-9]{12}$")
                && !string.IsNullOrWhiteSpace(accountNumber) && !string.IsNullOrWhiteSpace(clientId) && !string.IsNullOrWhiteSpace(clientSecret);
            return Task.FromResult(new FedExCancelShipmentResponse
            {
                IsSuccessful = valid,
                Message = valid ? $"Shipment {trackingNumber} cancelled." : "The tracking number, account or client credentials are not valid."
            });
        }
    }
}
