namespace ParcelPrep.Web.Client
{
    /// <summary>
    /// The form fields sent with an address book file. The server binds the same fields with the
    /// file to the domain's ShippingAddressUpload, which the client cannot compile.
    /// </summary>
    public class ShippingAddressUpload
    {
        public string ClientName { get; set; }
        public string AddedBy { get; set; }
    }
}
