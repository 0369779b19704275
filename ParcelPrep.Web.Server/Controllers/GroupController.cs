using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Package import groups: the list of a sub-client, the file's headers, the import, its events,
    /// the template, error and result downloads, and delete.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Group/[action]")]
    public class GroupController : ControllerBase
    {
        private readonly IPackageGroupProcessor packageGroupProcessor;

        public GroupController(IPackageGroupProcessor packageGroupProcessor)
        {
            this.packageGroupProcessor = packageGroupProcessor;
        }

        /// <summary>
        /// The client reads every group of the sub-client at once, so one page holds them all.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetImportPackageGroups(string subclientName)
        {
            return this.Ok(await this.packageGroupProcessor.GetPackageGroupsAsync(subclientName, int.MaxValue, 0));
        }

        [HttpPost]
        public async Task<IActionResult> ProcessExcelHeaders(TransformExcel request)
        {
            return this.Ok((object)await this.packageGroupProcessor.ProcessExcelHeaders(request));
        }

        [HttpPost]
        public async Task<IActionResult> ImportPackages(ImportPackageGroupVM group)
        {
            return this.Ok((object)await this.packageGroupProcessor.ImportPackagesAsync(group));
        }

        /// <summary>
        /// type is the file extension of the template: xlsx or csv.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> DownloadImportTemplate(string type)
        {
            return FileOrNotFound(await this.packageGroupProcessor.GetPackageTemplateAsync(type), "ImportPackageTemplate." + type);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteImportPackageGroup(int id)
        {
            return this.Ok((object)await this.packageGroupProcessor.DeleteImportPackageGroup(id));
        }

        [HttpGet]
        public async Task<IActionResult> DownloadImportPackageGroupErrors(int importPackageGroupId)
        {
            return FileOrNotFound(await this.packageGroupProcessor.GetErrorPackagesAsync(importPackageGroupId), "Errored_Packages.xlsx");
        }

        [HttpGet]
        public async Task<IActionResult> GetGroupEvents(int importPackageGroupId)
        {
            return this.Ok((object)await this.packageGroupProcessor.GetPackageGroupEventsAsync(importPackageGroupId));
        }

        [HttpGet]
        public async Task<IActionResult> DownloadImportPackageGroupZip(int importPackageGroupId)
        {
            return FileOrNotFound(await this.packageGroupProcessor.GetImportedPackageResultAsync(importPackageGroupId), $"ImportPackageGroup_{importPackageGroupId}.zip");
        }

        [HttpGet]
        public IActionResult GetDownloadAgeLimit()
        {
            return this.Ok((object)this.packageGroupProcessor.GetDownloadAgeLimit());
        }

        /// <summary>
        /// The client checks the status before reading the bytes, so a missing file is a 404.
        /// </summary>
        private IActionResult FileOrNotFound(byte[] contents, string fileName)
        {
            var contentType = Path.GetExtension(fileName).ToLowerInvariant() switch
            {
                ".xlsx" => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                ".csv" => "text/csv",
                ".zip" => "application/zip",
                _ => "application/octet-stream",
            };
            return contents == null || contents.Length == 0 ? this.NotFound() : this.File(contents, contentType, fileName);
        }
    }
}
