using Microsoft.AspNetCore.Http;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// An address book file posted as a form: the file, the client it is for and who sent it.
    /// </summary>
    public class ShippingAddressUpload
    {
        public string ClientName { get; set; }
        public string AddedBy { get; set; }
        public IFormFile FileToProcess { get; set; }
    }
}
