/*
 * Unvalidated recipient and sender address strings for display; every field may be null.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PreviewAddress
    {
        public string? ToFirm { get; set; }
        public string? ToName { get; set; }
        public string? ToAddress1 { get; set; }
        public string? ToAddress2 { get; set; }
        public string? ToCity { get; set; }
        public string? ToState { get; set; }
        /// <summary>
        /// The recipient side splits the ZIP into Zip5 and Zip4, while the sender side holds a
        /// single FromZipCode and has no email field.
        /// </summary>
        public string? ToZip5 { get; set; }
        public string? ToZip4 { get; set; }
        public string? ToEmailAddress { get; set; }
        public string? FromFirm { get; set; }
        public string? FromName { get; set; }
        public string? FromAddress1 { get; set; }
        public string? FromAddress2 { get; set; }
        public string? FromCity { get; set; }
        public string? FromState { get; set; }
        public string? FromZipCode { get; set; }
    }
}
