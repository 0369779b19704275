/*
 * Declares scan form output: GenerateScanForm turns an Efn into a Stream, and the builders return
 * the form as a string.
 */
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.ScanForm;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Builds and renders shipment acceptance (scan) forms.
    /// </summary>
    public interface IScanFormProcessor
    {
        Task<Stream> GenerateScanForm(Efn efn);
        string BuildStandardScanFormFromTemplate(ScanFormHeader scanFormHeader, ScanFormBody scanFormBody);
        /// <summary>
        /// This overload takes the template text in scanFormZplTemplate.
        /// </summary>
        string BuildStandardScanFormFromTemplate(ScanFormHeader scanFormHeader, ScanFormBody scanFormBody, string scanFormZplTemplate);
    }
}
