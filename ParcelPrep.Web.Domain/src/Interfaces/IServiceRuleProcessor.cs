using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The service rules of a service rule active group.
    /// </summary>
    public interface IServiceRuleProcessor
    {
        Task<IResult> DeleteServiceRule(int serviceRuleId);
        Task<IResult<IEnumerable<ServiceRuleVM>>> GetServiceRules(int activeGroupId);
        Task<IResult<int>> InsertServiceRule(ServiceRuleVM vm);
        Task<IResult> UpdateServiceRule(ServiceRuleVM vm);
    }
}
