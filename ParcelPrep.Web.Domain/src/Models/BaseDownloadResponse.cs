namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A file to hand to the browser: its bytes and the name to save it under.
    /// </summary>
    public class BaseDownloadResponse
    {
        public byte[] FileContents { get; set; }
        public string FileName { get; set; }
    }
}
