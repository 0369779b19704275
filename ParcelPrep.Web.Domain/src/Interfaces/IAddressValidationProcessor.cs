using DaldeZoCore.Integrations.Models.VerifyConfirm;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Checks addresses with the address verification service.
    /// </summary>
    public interface IAddressValidationProcessor
    {
        Task<ProcessAddressResponse> ProcessAddressAsync(ProcessAddressRequest processAddressRequest);
        Task<ProcessAddressGroupResponse> ProcessAddressGroupAsync(IEnumerable<IAddress> addresses);
    }
}
