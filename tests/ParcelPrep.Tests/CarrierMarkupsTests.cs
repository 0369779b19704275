/*
 * Uploads a carrier markup spreadsheet built in memory, then finds the group it created in the
 * active global groups grid and downloads its file by the name the grid reports. The test passes
 * only if the upload creates one group, the grid shows that group's Id, and the downloaded bytes
 * equal the uploaded ones.
 */
using System.Net.Http.Json;
using System.Text.Json;
using ClosedXML.Excel;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Tests
{
    public class CarrierMarkupsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public CarrierMarkupsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task UploadedFileBecomesAGlobalGroupAndDownloadsUnchanged()
        {
            var api = await this.factory.SignInAsync("System Administrator");
            var file = MarkupFile(("USPS", "PRIORITY_MAIL", 1, 5.5), ("UPS", "UPS_GROUND", 10, 7.25));

            var upload = new CarrierMarkupVM { CarrierMarkupFile = new UploadRequest { Data = file, FileName = "markups.xlsx", Extension = ".xlsx" }, AddedBy = "tester" };
            var group = await (await api.PostAsJsonAsync("/CarrierMarkup/UploadCarrierMarkupFile", upload)).Content.ReadFromJsonAsync<Result<int>>();
            // requireTotalCount asks the grid for a totalCount alongside the data page, and the
            // assertion compares that count with 1.
            var grid = await api.GetFromJsonAsync<JsonElement>("DevExpress/ActiveGlobalGroups?type=CARRIERMARKUPS&requireTotalCount=true&skip=0&take=20");
            var row = grid.GetProperty("data")[0];
            var download = await api.GetFromJsonAsync<Result<BaseDownloadResponse>>($"/CarrierMarkup/CarrierMarkupDownloadFile?fileName={row.GetProperty("fileName").GetString()}");

            Assert.True(group.Succeeded, string.Join(";", group.Messages));
            Assert.Equal((1, group.Data), (grid.GetProperty("totalCount").GetInt32(), row.GetProperty("id").GetInt32()));
            Assert.True(download.Succeeded, string.Join(";", download.Messages));
            // A byte-for-byte match means the stored file is returned exactly as it was uploaded.
            Assert.Equal(file, download.Data.FileContents);
        }

        /// <summary>
        /// A sheet in the columns the carrier markup import reads.
        /// </summary>
        private static byte[] MarkupFile(params (string Carrier, string ServiceType, int WeightNotOverLb, double Percentage)[] rows)
        {
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Markups");
            // Row 1 holds the five headers, and the tuples start at row 2. Each Percentage fills
            // both percentage columns, so ("USPS", "PRIORITY_MAIL", 1, 5.5) becomes USPS,
            // PRIORITY_MAIL, 1, 5.5, 5.5.
            sheet.Cell(1, 1).InsertData(new[] { new object[] { "Carrier", "ServiceType", "WeightNotOverLb", "MarkupCostPercentage", "MarkupChargePercentage" } });
            sheet.Cell(2, 1).InsertData(rows.Select(r => new object[] { r.Carrier, r.ServiceType, r.WeightNotOverLb, r.Percentage, r.Percentage }));
            using var memory = new MemoryStream();
            // The workbook is written into the stream here, before both are disposed at the end of
            // the method.
            workbook.SaveAs(memory);
            return memory.ToArray();
        }
    }
}
