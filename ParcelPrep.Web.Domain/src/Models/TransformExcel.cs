
/*
 * Wraps one upload request, created empty so it is never null on a new instance.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class TransformExcel
    {
        public UploadRequest UploadRequest { get; set; } = new UploadRequest();
    }
}
