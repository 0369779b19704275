using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models.Orders;

namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// A token of the order system's API.
    /// </summary>
    public class PrintSmithApiResponse
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// The orders waiting in the order system.
    /// </summary>
    public class IntegrationOrdersResponse : BaseResponse
    {
        public List<OrderVM> Orders { get; set; } = new List<OrderVM>();
    }

    /// <summary>
    /// The state of a sync.
    /// </summary>
    public class PsvSyncStatusResponse : BaseResponse
    {
        public PsvSyncStatusVM PsvSyncStatusVM { get; set; }
    }
}
