namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// How the columns of an uploaded file map to the expected fields.
    /// </summary>
    public class TransformUploadRequest
    {
        /// <summary>
        /// Expected field (Key) to the file's column (Value).
        /// </summary>
        public List<KeyValuePair<string, string>> HelperObjects { get; set; } = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// When set, the sender address comes from columns of each row.
        /// </summary>
        public bool IsFromAddressMappingsEnabled { get; set; }
    }
}
