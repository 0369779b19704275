// Stand-in for the maker's common library: the label renderer (ILabelGeneratorService), which draws
// printer code (ZPL) as an image or PDF. Plain stand-in: it writes a one-page PDF that lists the text
// fields (^FD … ^FS) of the ZPL, one line each, in Helvetica.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DaldeZoCore.LabelExtensions.Interfaces;
using Neodynamic.SDK.ZPLPrinter;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Renders ZPL as a PDF listing its text fields: a 4 x 6 inch page for labels, a letter page for
    /// scan forms. Only RenderOutputFormat.PDF is supported.
    /// </summary>
    public class LabelGeneratorService : ILabelGeneratorService
    {
        public Task<Stream> GenerateLabelAsync(string zpl, RenderOutputFormat outputFormat)
        {
            return Task.FromResult(Render(zpl, outputFormat, 288, 432));
        }

        public Stream GenerateScanFormAsync(string zpl, RenderOutputFormat outputFormat)
        {
            return Render(zpl, outputFormat, 612, 792);
        }

        /// <summary>
        /// The data of each ^FD … ^FS field, in the order they appear.
        /// </summary>
        public static List<string> TextFields(string zpl)
        {
            return Regex.Matches(zpl ?? string.Empty, @"\^FD(.*?)(?=\^FS|\^XZ|$)", RegexOptions.Singleline)
                .Select(m => Regex.Replace(m.Groups[1].Value, @"\s+", " ").Trim())
                .Where(text => text.Length > 0)
                .ToList();
        }

        private static Stream Render(string zpl, RenderOutputFormat outputFormat, int width, int height)
        {
            if (outputFormat != RenderOutputFormat.PDF)
            {
                throw new NotSupportedException($"The label renderer stand-in writes PDF only, not {outputFormat}.");
            }

            var lines = TextFields(zpl);
            var size = Math.Clamp((height - 72m) / Math.Max(lines.Count, 1) / 1.2m, 4m, 10m);
            var content = new StringBuilder($"BT /F1 {Number(size)} Tf {Number(size * 1.2m)} TL 36 {height - 36 - size} Td\n");
            foreach (var line in lines)
            {
                content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            }

            content.Append("ET\n");
            return new MemoryStream(Pdf(content.ToString(), width, height));
        }

        /// <summary>
        /// A PDF of one page with the given content stream and the font F1 (Helvetica).
        /// </summary>
        private static byte[] Pdf(string content, int width, int height)
        {
            var latin1 = Encoding.Latin1;
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {width} {height}] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {latin1.GetByteCount(content)} >>\nstream\n{content}endstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(offset => pdf.Append($"{offset:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// A PDF string literal's text: backslash, parentheses escaped; characters outside Latin-1 as '?'.
        /// </summary>
        private static string Escape(string text)
        {
            var result = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '(' || c == ')')
                {
                    result.Append('\\');
                }

                result.Append(c < 32 || c > 255 ? '?' : c);
            }

            return result.ToString();
        }

        private static string Number(decimal value)
        {
            return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
