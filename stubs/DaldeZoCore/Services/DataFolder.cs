// Stand-in for the maker's common library: where the local stand-ins keep their files (the setting
// "DataFolder", "data" when unset) in place of cloud storage, queues, mail and remote services.
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Paths under the data folder.
    /// </summary>
    public static class DataFolder
    {
        /// <summary>
        /// The full path of the data folder joined with the given names, each made safe as one
        /// file or folder name (a name with '/' gives subfolders; "." and ".." parts are dropped).
        /// </summary>
        public static string Path(IConfiguration configuration, params string[] names)
        {
            var path = System.IO.Path.GetFullPath(configuration["DataFolder"] ?? "data");
            foreach (var name in names)
            {
                foreach (var part in (name ?? string.Empty).Split('/', '\\'))
                {
                    var safe = string.Concat(part.Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) || c == ':' ? '_' : c)).Trim();
                    if (safe.Length > 0 && safe != "." && safe != "..")
                    {
                        path = System.IO.Path.Combine(path, safe);
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Writes the text to the path, creating its folder.
        /// </summary>
        public static async Task WriteAsync(string path, string text)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            await File.WriteAllTextAsync(path, text);
        }

        /// <summary>
        /// A file name that sorts by the time it was made and does not collide.
        /// </summary>
        public static string UniqueName(string extension)
        {
            return $"{DateTime.UtcNow:yyyyMMddHHmmssfffffff}-{Guid.NewGuid():N}{extension}";
        }
    }
}
