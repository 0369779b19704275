/*
 * Single radio choice: Required fails until Accept holds non-empty text, and any such text passes.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    public class SimpleRadioForm
    {
        /// <summary>
        /// Accept warnings.
        /// </summary>
        [Required(ErrorMessage = "Please select ignore or apply to continue")]
        public string? Accept { get; set; }
    }
}
