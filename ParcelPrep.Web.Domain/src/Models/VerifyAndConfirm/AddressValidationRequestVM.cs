/*
 * Bundles an uploaded file with its transform request and the sender address for address
 * validation.
 */
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models.VerifyAndConfirm
{
    public class AddressValidationRequestVM
    {
        public UploadRequest UploadRequest { get; set; }
      
        public TransformUploadRequest Request { get; set; }
        public FromShippingAddress FromShippingAddress { get; set; }
    }
}
