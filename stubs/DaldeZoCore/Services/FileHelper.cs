// Stand-in for the maker's common library: the blob storage helper (IFileHelper). Each blob is a
// file <DataFolder>/blobs/<container>/<blob name>.
using DaldeZoCore.AzureExtensions.Interfaces;
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Keeps blobs as files under the data folder.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        private readonly IConfiguration configuration;

        public FileHelper(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public async Task UploadStreamToBlobAsync(Stream stream, string containerName, string blobName)
        {
            var path = this.BlobPath(containerName, blobName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            using var file = File.Create(path);
            await stream.CopyToAsync(file);
        }

        public async Task UploadStringToBlobAsync(string content, string containerName, string blobName)
        {
            await DataFolder.WriteAsync(this.BlobPath(containerName, blobName), content ?? string.Empty);
        }

        public async Task UploadListOfStringsToBlobAsync(List<string> lines, string containerName, string blobName)
        {
            await DataFolder.WriteAsync(this.BlobPath(containerName, blobName), string.Join(Environment.NewLine, lines ?? new List<string>()));
        }

        /// <summary>
        /// Throws FileNotFoundException when the blob does not exist.
        /// </summary>
        public async Task<byte[]> DownloadBlobAsByteArrayAsync(string containerName, string blobName)
        {
            var path = this.BlobPath(containerName, blobName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException($"The blob '{blobName}' does not exist in container '{containerName}'.", path);
            }

            return await File.ReadAllBytesAsync(path);
        }

        public Task DeleteBlobAsync(string blobName, string containerName)
        {
            File.Delete(this.BlobPath(containerName, blobName));
            return Task.CompletedTask;
        }

        private string BlobPath(string containerName, string blobName)
        {
            if (string.IsNullOrWhiteSpace(containerName) || string.IsNullOrWhiteSpace(blobName))
            {
                throw new ArgumentException($"A container and a blob name are required (container '{containerName}', blob '{blobName}').");
            }

            return DataFolder.Path(this.configuration, "blobs", containerName, blobName);
        }
    }
}
