// Stand-in for the maker's common library: the address verification (VerifyConfirm) client and
// its requests and responses. Types only.
namespace DaldeZoCore.Integrations.Models.VerifyConfirm
{
    public interface IVerifyConfirmApiClient
    {
        Task<ProcessAddressResponse> ProcessAddressAsync(ProcessAddressRequest request);
        Task<ProcessAddressGroupResponse> ProcessAddressGroupAsync(ProcessAddressGroupRequest request);
    }

    /// <summary>
    /// An address to verify (no member is read yet).
    /// </summary>
    public interface IAddress
    {
    }

    public class ProcessAddressRequest
    {
        public string ConfigurationId { get; set; }
        public string CustomerId { get; set; }
        public string Name { get; set; }
        public string PrimaryAddress { get; set; }
        public string SecondaryAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    /// <summary>
    /// The verified address: CASS is the certified result, DEL_IDX the delivery point index and
    /// MSG3_ERROR_STAT the error status, as the service names them.
    /// </summary>
    public class ProcessAddressResponse
    {
        public string Name { get; set; }
        public CassResult CASS { get; set; }
        /// <summary>
        /// 54 and above: the address is acceptable (54: no ZIP+4 found).
        /// </summary>
        public int DEL_IDX { get; set; }
        public string MSG3_ERROR_STAT { get; set; }
    }

    /// <summary>
    /// The certified address. ErrStat is empty when the address passed; RDI_Indicator "Y" marks a
    /// residence, Address_Type "P" a post office box.
    /// </summary>
    public class CassResult
    {
        public string ErrStat { get; set; }
        public string Primary_Address { get; set; }
        public string Secondary_Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip5 { get; set; }
        public string Zip4 { get; set; }
        public string RDI_Indicator { get; set; }
        public string Address_Type { get; set; }
    }

    public class ProcessAddressGroupRequest
    {
    }

    public class ProcessAddressGroupResponse
    {
    }
}
