/*
 * Uploads a generated Excel rate sheet as a new rate group for a subclient and reads its rates
 * back. Before the upload, the test loads seed.json into the reports database if it is empty, then
 * adds the client, site and subclient the upload names. RateFile builds a workbook with one row
 * per weight and sets every zone charge and cost to 7. The read-back is therefore checked on the
 * weights, the service and container fields, and one zone.
 */
using System.Net.Http.Json;
using ClosedXML.Excel;
using DaldeZoCore.Common.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Server;

namespace ParcelPrep.Tests
{
    public class RateGroupsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public RateGroupsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task UploadedRateFileBecomesANewGroupWithItsRates()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                using (var context = this.factory.Get<IReportsDbContextFactory>(scope).CreateDbContext())
                {
                    // The seed file is read from the server's content root, and the DbContext is
                    // disposed before the repository inserts run.
                    Seed.LoadIfEmpty(context, Path.Combine(this.factory.Get<IWebHostEnvironment>(scope).ContentRootPath, "seed.json"));
                }
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "RATECO", Description = "Rate Co" });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "RATESITE", Description = "Rate Site", TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "RATESUB", Description = "Rate Sub" });
            }
            var api = await this.factory.SignInAsync("System Administrator");

            // The sheet has two rows, at 16 and 32 ounces, uploaded with Type RATES.
            var upload = new RateUpload
            {
                FileRequest = new UploadRequest { Data = RateFile(16, 32), FileName = "rates.xlsx", Extension = ".xlsx" },
                ClientName = "RATECO", SiteName = "RATESITE", SubClientName = "RATESUB", AddedBy = "tester", Type = "RATES",
            };
            // Result<int> holds the id of the new active group, which is used next to list its
            // rates.
            var group = await (await api.PostAsJsonAsync("/Rate/UploadRateFile", upload)).Content.ReadFromJsonAsync<Result<int>>();
            var rates = await api.GetFromJsonAsync<Result<List<RateVM>>>($"Rate/GetRates?activeGroupId={group.Data}");

            Assert.True(group.Succeeded, string.Join(";", group.Messages));
            // The weights are sorted because row order isn't asserted; there is one rate per sheet
            // row.
            Assert.Equal(new decimal?[] { 16, 32 }, rates.Data.Select(r => r.WeightNotOverOz).OrderBy(w => w));
            // The sheet's PACKAGE value must show as Package in ContainerTypeDisplay, and
            // ChargeZone3 is 7 like every zone column.
            Assert.All(rates.Data, r => Assert.Equal(("PRIORITY_MAIL", "Package", 7m), (r.ServiceType, r.ContainerTypeDisplay, r.ChargeZone3)));
        }

        /// <summary>
        /// A sheet in the columns the rate import reads, one USPS Priority Mail package row per weight.
        /// </summary>
        private static byte[] RateFile(params int[] weights)
        {
            // Six fixed columns come first, followed by 12 ChargeZone and 12 CostZone columns, for
            // 30 in all.
            var columns = new List<string> { "Carrier", "ServiceType", "ContainerType", "RateType", "WeightNotOverOz", "CubicFtNotOver" };
            foreach (var kind in new[] { "ChargeZone", "CostZone" })
            {
                // The zone suffixes are 1–9 plus Ddu, Ndc and Scf, each prefixed by the kind, as
                // in ChargeZone3 or CostZoneDdu.
                columns.AddRange(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "Ddu", "Ndc", "Scf" }.Select(z => kind + z));
            }
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Rates");
            for (var c = 0; c < columns.Count; c++)
            {
                // Headers go in row 1, and data rows start at row 2, so cells are addressed
                // one-based.
                sheet.Cell(1, c + 1).Value = columns[c];
                for (var r = 0; r < weights.Length; r++)
                {
                    // Columns 0–3 get fixed text, column 4 gets the row's weight, CubicFtNotOver
                    // gets 0, and every zone column from index 6 on gets 7.
                    sheet.Cell(r + 2, c + 1).Value = c switch { 0 => "USPS", 1 => "PRIORITY_MAIL", 2 => "PACKAGE", 3 => "WEIGHT", 4 => weights[r], 5 => 0, _ => 7 };
                }
            }
            using var memory = new MemoryStream();
            // The workbook is saved to memory so its bytes go straight into the UploadRequest
            // without a temporary file.
            workbook.SaveAs(memory);
            return memory.ToArray();
        }
    }
}
