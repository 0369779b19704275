namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// An uploaded file as bytes with its name and extension.
    /// </summary>
    public class UploadRequest
    {
        public byte[] Data { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
    }
}
