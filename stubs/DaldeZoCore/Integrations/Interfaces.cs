// Stand-in for the maker's common library: the carrier token and shipping clients and the order
// system (PrintSmith Vision) client. Interfaces only.
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.Integrations.Models.PrintSmithVision.Request;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace DaldeZoCore.Integrations.Interfaces
{
    public interface IFedExTokenProcessor
    {
        Task<GetTokenResponse> GetToken(GetTokenRequest request);
    }

    /// <summary>
    /// Tokens of sub clients that ship on the shared UPS account.
    /// </summary>
    public interface IUpsSharedTokenProcessor
    {
        Task<GetTokenResponse> GetToken(SubClientIntegrationJson integration);
        Task SaveToken(SubClientIntegrationJson integration);
    }

    public interface IUspsTokenProcessor
    {
        /// <summary>
        /// Refreshes the token named by request.TokenName and stores it.
        /// </summary>
        Task<IResult<GetTokenResponse>> GetTokenRefreshAndSave(GetTokenRequest request);
    }

    public interface IUSPSShippingProcessor
    {
        /// <summary>
        /// The post office locations near a zip code.
        /// </summary>
        Task<IResult<List<string>>> GetLocations(string zip5, string accessToken);
    }

    public interface IPrintSmithVisionApiClient
    {
        Task<PsvTokenResponse> GetToken(PsvRequest request);
        Task<PsvProductionLocationsResponse> GetProductionLocations(PsvRequest request);
        Task<PsvInvoiceResponse> GetInvoice(PsvGetInvoiceRequest request);
        Task<PsvInvoicesResponse> GetInvoices(PsvRequest request);
        Task<BaseResponse> AddCharge(PsvAddChargesRequest request);
        Task<BaseResponse> ReconcileInvoiceCharges(PsvReconcileInvoiceChargesRequest request);
    }
}
