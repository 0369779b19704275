// Stand-in for the maker's common library: rendering label printer (ZPL) code. Interface only.
using Neodynamic.SDK.ZPLPrinter;

namespace DaldeZoCore.LabelExtensions.Interfaces
{
    public interface ILabelGeneratorService
    {
        Task<Stream> GenerateLabelAsync(string zpl, RenderOutputFormat outputFormat);
        /// <summary>
        /// Renders a scan form; the stream is returned when rendering is done.
        /// </summary>
        Stream GenerateScanFormAsync(string zpl, RenderOutputFormat outputFormat);
    }
}
