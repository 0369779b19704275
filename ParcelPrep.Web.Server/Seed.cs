using System.Text.Json;
using ClosedXML.Excel;
using DaldeZoCore.AzureExtensions.Interfaces;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Web.Server
{
    /// <summary>
    /// Reference rows that no screen creates (service types, package container types and tracking-notification categories), read
    /// from a JSON file such as seed.json, and the rate import template built from its columns.
    /// </summary>
    public static class Seed
    {
        /// <summary>
        /// Inserts each kind of row of the file (service types, package container types,
        /// tracking-notification categories) when its table is empty.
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

            if (!context.TrackNotificationCategories.Any())
            {
                context.TrackNotificationCategories.AddRange(seed.TrackNotificationCategories ?? new List<TrackNotificationCategory>());
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Stores each import template of the file (a header row of the columns its import reads)
        /// in the container its setting names, when it is not there yet.
        /// </summary>
        public static async Task WriteTemplatesIfMissing(IFileHelper fileHelper, IConfiguration configuration, string path)
        {
            foreach (var template in Read(path).Templates ?? new List<Template>())
            {
                var container = configuration[template.Container];
                try
                {
                    await fileHelper.DownloadBlobAsByteArrayAsync(container, template.FileName);
                    continue;
                }
                catch (FileNotFoundException)
                {
                }

                using var memory = new MemoryStream();
                if (template.FileName.EndsWith(".csv"))
                {
                    memory.Write(System.Text.Encoding.UTF8.GetBytes(string.Join(",", template.Columns) + "\r\n"));
                }
                else
                {
                    using var workbook = new XLWorkbook();
                    var sheet = workbook.Worksheets.Add("Sheet1");
                    for (var i = 0; i < template.Columns.Count; i++)
                    {
                        sheet.Cell(1, i + 1).Value = template.Columns[i];
                    }

                    workbook.SaveAs(memory);
                }

                memory.Position = 0;
                await fileHelper.UploadStreamToBlobAsync(memory, container, template.FileName);
            }
        }

        private static SeedFile Read(string path)
        {
            return JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        private class SeedFile
        {
            public List<ServiceType> ServiceTypes { get; set; }
            public List<PackageContainerType> PackageContainerTypes { get; set; }
            public List<TrackNotificationCategory> TrackNotificationCategories { get; set; }
            public List<Template> Templates { get; set; }
        }

        private class Template
        {
            public string Container { get; set; }
            public string FileName { get; set; }
            public List<string> Columns { get; set; }
        }
    }
}
