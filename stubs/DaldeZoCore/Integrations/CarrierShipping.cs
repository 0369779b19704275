// Stand-in for the maker's common library: the UPS and FedEx shipping clients (cancelling a
// shipment) and their responses. Interfaces and types only.
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Models.FedEx.Shipment;
using DaldeZoCore.Integrations.Models.UPS;

namespace DaldeZoCore.Integrations.Interfaces
{
    /// <summary>
    /// UPS shipments. Blank client credentials leave the client to use the sub client's own UPS
    /// connection.
    /// </summary>
    public interface IUpsIntegrationShippingProcessor
    {
        Task<UpsCancelShipmentResponse> CancelShipment(string subClientName, string clientId, string clientSecret, string trackingNumber);
    }

    /// <summary>
    /// FedEx shipments, cancelled with the account number and the OAuth client of the account.
    /// </summary>
    public interface IFedExIntegrationShippingProcessor
    {
        Task<FedExCancelShipmentResponse> CancelShipment(string trackingNumber, string accountNumber, string clientId, string clientSecret);
    }
}

namespace DaldeZoCore.Integrations.Models.UPS
{
    public class UpsCancelShipmentResponse
    {
        public bool IsCancelled { get; set; }
    }
}

namespace DaldeZoCore.Integrations.Models.FedEx.Shipment
{
    public class FedExCancelShipmentResponse : BaseResponse
    {
    }
}
