using System.Text.Json;
using ClosedXML.Excel;
using DaldeZoCore.AzureExtensions.Interfaces;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Web.Server
{
    /// <summary>
    /// Reference rows that no screen creates (service types and package container types), read
    /// from a JSON file such as seed.json, and the rate import template built from its columns.
    /// </summary>
    public static class Seed
    {
        private const string RateTemplateName = "RateImportTemplate.xlsx";

        /// <summary>
        /// Inserts the file's service types when the ServiceTypes table is empty, and its package
        /// container types when the PackageContainerTypes table is empty.
        /// </summary>
        public static void LoadIfEmpty(ReportsDbContext context, string path)
        {
            var seed = Read(path);
            if (!context.ServiceTypes.Any())
            {
                context.ServiceTypes.AddRange(seed.ServiceTypes ?? new List<ServiceType>());
            }

            if (!context.PackageContainerTypes.Any())
            {
                context.PackageContainerTypes.AddRange(seed.PackageContainerTypes ?? new List<PackageContainerType>());
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Stores RateImportTemplate.xlsx (a header row of the columns the rate import reads) in the
        /// ExcelTemplateStorageBlob container when it is not there yet.
        /// </summary>
        public static async Task WriteRateTemplateIfMissing(IFileHelper fileHelper, IConfiguration configuration, string path)
        {
            var container = configuration["ExcelTemplateStorageBlob"];
            try
            {
                await fileHelper.DownloadBlobAsByteArrayAsync(container, RateTemplateName);
                return;
            }
            catch (FileNotFoundException)
            {
            }

            var columns = Read(path).RateImportColumns ?? new List<string>();
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Rates");
            for (var i = 0; i < columns.Count; i++)
            {
                sheet.Cell(1, i + 1).Value = columns[i];
            }

            using var memory = new MemoryStream();
            workbook.SaveAs(memory);
            await fileHelper.UploadStreamToBlobAsync(memory, container, RateTemplateName);
        }

        private static SeedFile Read(string path)
        {
            return JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        private class SeedFile
        {
            public List<ServiceType> ServiceTypes { get; set; }
            public List<PackageContainerType> PackageContainerTypes { get; set; }
            public List<string> RateImportColumns { get; set; }
        }
    }
}
