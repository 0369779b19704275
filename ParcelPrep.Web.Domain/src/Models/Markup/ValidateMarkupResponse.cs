using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Models.Markup
{
    /// <summary>
    /// Whether a markup may be saved, and why not.
    /// </summary>
    public class ValidateMarkupResponse : BaseResponse
    {
    }
}
