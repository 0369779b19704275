// Stand-in for the maker's common library: the spreadsheet processor (IExcelProcessor), on ClosedXML.
// The first worksheet is read; its first used row holds the headers.
using System.Globalization;
using ClosedXML.Excel;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Reads and writes xlsx files with ClosedXML.
    /// </summary>
    public class ExcelProcessor : IExcelProcessor
    {
        private const string DoNotMap = "DONOTMAP";

        public Task<bool> DoesExcelContainMultipleWorksheets(Stream stream)
        {
            using var workbook = Open(stream);
            return Task.FromResult(workbook.Worksheets.Count > 1);
        }

        public List<string> ReadHeadersFromExcel(MemoryStream stream)
        {
            using var workbook = Open(stream);
            return Sheet.Read(workbook).Headers;
        }

        /// <summary>
        /// The cells of the row under the headers, one per header (empty when there is no such row).
        /// </summary>
        public List<string> ReadFirstRowFromExcel(MemoryStream stream)
        {
            using var workbook = Open(stream);
            var sheet = Sheet.Read(workbook);
            var row = sheet.Rows.FirstOrDefault();
            return sheet.Headers.Select(h => row?.Field(h).GetString() ?? string.Empty).ToList();
        }

        public Task<List<T>> ReadFromExcelStream<T>(MemoryStream stream, Func<IExcelRow, T> map)
        {
            using var workbook = Open(stream);
            return Task.FromResult(Sheet.Read(workbook).Rows.Select(map).ToList());
        }

        /// <summary>
        /// clientSelectedHeaders maps an expected field (TOZIP5, WEIGHTINOUNCES…) to the file's column,
        /// or to DONOTMAP. The request's IsPounds turns the weight column from pounds into ounces, and
        /// its ServiceType sets the residential flag when that field is not mapped.
        /// </summary>
        public Task<List<RateEstimateJson>> ReadFromExcelStreamToRateEstimate(MemoryStream stream, Dictionary<string, string> clientSelectedHeaders, object request)
        {
            using var workbook = Open(stream);
            var serviceType = request?.GetType().GetProperty("ServiceType")?.GetValue(request) as string;
            var isPounds = request?.GetType().GetProperty("IsPounds")?.GetValue(request) as bool? == true;
            var result = new List<RateEstimateJson>();
            foreach (var row in Sheet.Read(workbook).Rows)
            {
                string Text(string field) => clientSelectedHeaders.TryGetValue(field, out var column) && column != DoNotMap ? row.Field(column).GetString().Trim() : null;
                decimal Number(string field) => string.IsNullOrEmpty(Text(field)) ? 0 : decimal.Parse(Text(field), NumberStyles.Any, CultureInfo.InvariantCulture);

                var residential = Text("TOISRESIDENTIAL");
                if (clientSelectedHeaders.TryGetValue("TOISRESIDENTIAL", out var residentialColumn) && (residentialColumn == "True" || residentialColumn == "False"))
                {
                    residential = residentialColumn == "True" ? "1" : "0";
                }

                var quantity = Text("QUANTITYOFPACKAGES");
                result.Add(new RateEstimateJson
                {
                    RecipientName = Text("RECIPIENTNAME") ?? string.Join(" ", new[] { Text("FIRSTNAME"), Text("LASTNAME") }.Where(x => !string.IsNullOrEmpty(x))),
                    ToAddress = Text("TOADDRESS") ?? string.Empty,
                    ToAddress2 = Text("TOADDRESS2") ?? string.Empty,
                    ToCity = Text("TOCITY") ?? string.Empty,
                    ToState = Text("TOSTATE") ?? string.Empty,
                    ToZip5 = Text("TOZIP5") ?? string.Empty,
                    ToIsResidential = residential == null ? serviceType == "GROUND_HOME_DELIVERY" : residential == "1" || residential.ToUpperInvariant() == "TRUE",
                    WeightInOunces = Number("WEIGHTINOUNCES") * (isPounds ? 16 : 1),
                    Length = Number("LENGTH"),
                    Width = Number("WIDTH"),
                    Height = Number("HEIGHT"),
                    CustomerReferenceNumber1 = Text("CUSTOMERREFERENCENUMBER1") ?? string.Empty,
                    CustomerReferenceNumber2 = Text("CUSTOMERREFERENCENUMBER2") ?? string.Empty,
                    QuantityOfPackages = string.IsNullOrEmpty(quantity) ? 1 : (int)decimal.Parse(quantity, NumberStyles.Any, CultureInfo.InvariantCulture)
                });
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// One worksheet: a header row, then a row per item with a column per public readable property.
        /// </summary>
        public Task<byte[]> Export<T>(List<T> items)
        {
            var properties = typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            using var workbook = new XLWorkbook();
            var worksheet = workbook.Worksheets.Add(typeof(T).Name.Length > 31 ? typeof(T).Name[..31] : typeof(T).Name);
            for (var column = 0; column < properties.Count; column++)
            {
                worksheet.Cell(1, column + 1).Value = properties[column].Name;
                worksheet.Cell(1, column + 1).Style.Font.Bold = true;
                for (var row = 0; row < (items?.Count ?? 0); row++)
                {
                    worksheet.Cell(row + 2, column + 1).Value = XLCellValue.FromObject(properties[column].GetValue(items[row]), CultureInfo.InvariantCulture);
                }
            }

            using var memory = new MemoryStream();
            workbook.SaveAs(memory);
            return Task.FromResult(memory.ToArray());
        }

        private static XLWorkbook Open(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            return new XLWorkbook(stream);
        }

        /// <summary>
        /// The headers and the non-empty rows under them of the first worksheet.
        /// </summary>
        private sealed class Sheet
        {
            public List<string> Headers { get; private set; } = new List<string>();

            public List<Row> Rows { get; private set; } = new List<Row>();

            public static Sheet Read(XLWorkbook workbook)
            {
                var sheet = new Sheet();
                var worksheet = workbook.Worksheets.First();
                var headerRow = worksheet.FirstRowUsed();
                if (headerRow == null)
                {
                    return sheet;
                }

                var lastColumn = headerRow.LastCellUsed().Address.ColumnNumber;
                var columns = new Dictionary<string, int>();
                for (var column = 1; column <= lastColumn; column++)
                {
                    var header = Text(headerRow.Cell(column)).Trim();
                    sheet.Headers.Add(header);
                    columns.TryAdd(header, column);
                }

                var lastRow = worksheet.LastRowUsed().RowNumber();
                for (var number = headerRow.RowNumber() + 1; number <= lastRow; number++)
                {
                    var row = worksheet.Row(number);
                    if (Enumerable.Range(1, lastColumn).Any(c => !row.Cell(c).Value.IsBlank))
                    {
                        sheet.Rows.Add(new Row(row, columns));
                    }
                }

                return sheet;
            }

            public static string Text(IXLCell cell)
            {
                return cell.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private sealed class Row : IExcelRow
        {
            private readonly IXLRow row;
            private readonly Dictionary<string, int> columns;

            public Row(IXLRow row, Dictionary<string, int> columns)
            {
                this.row = row;
                this.columns = columns;
            }

            /// <summary>
            /// The cell under the header; a header the file does not have reads as an empty cell.
            /// </summary>
            public IExcelCell Field(string header)
            {
                return new Cell(this.columns.TryGetValue(header?.Trim() ?? string.Empty, out var column) ? Sheet.Text(this.row.Cell(column)) : string.Empty);
            }
        }

        private sealed class Cell : IExcelCell
        {
            private readonly string text;

            public Cell(string text)
            {
                this.text = text;
            }

            public string GetString()
            {
                return this.text;
            }
        }
    }
}
