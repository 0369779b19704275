/*
 * Returns a transformed sheet's stored file name, its own and expected headers, the fields already
 * mapped, and its first row.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class TransformExcelResponse
    {
        public string BlobFileName { get; set; }
        public List<string> ClientHeaderList { get; set; }
        public List<string> ExpectedHeaderList { get; set; }
        public Dictionary<string, string> PremappedFields { get; set; }
        public List<string> FirstRow { get; set; }

    }
}
