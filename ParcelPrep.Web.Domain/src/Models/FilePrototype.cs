/*
 * Pairs a name with a file uploaded through an ASP.NET Core form.
 */
using Microsoft.AspNetCore.Http;

namespace ParcelPrep.Web.Domain.Models
{
    public class FilePrototype
    {
        public string Name { get; set; }
        public IFormFile File { get; set; }

    }
}
