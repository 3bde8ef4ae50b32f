using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Torvoto.Cef
{
    /// <summary>
    /// Local resources of the overrides that name a pak file: the entries of those zip files, named with '\' as in
    /// "override\oem\host\index.html".
    /// </summary>
    public class FileStore
    {
        private readonly Dictionary<string, string> pakOfFile = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly ILookup<string, string> hostsOfPak;

        public FileStore(IEnumerable<ResourceOverride> overrides)
        {
            overrides = overrides.ToArray();
            hostsOfPak = overrides.Where(o => o.Match?.Host != null).ToLookup(o => o.Target?.PakPath ?? o.Match.PakPath, o => o.Match.Host, StringComparer.OrdinalIgnoreCase);
            foreach (var pak in overrides.SelectMany(o => new[] { o.Target?.PakPath, o.Match?.PakPath }).Where(p => p != null && File.Exists(p)).Distinct())
            {
                using (var zip = ZipFile.OpenRead(pak))
                {
                    foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
                        pakOfFile[entry.FullName.Replace('/', '\\')] = pak;
                }
            }
        }

        public IEnumerable<string> GetFileNames() => pakOfFile.Keys;

        /// <summary>
        /// The name of the file that answers an address, or null: "override\...\host\path" of any pak, or "path" in a pak
        /// whose override matches the host; a folder's file is its index.html.
        /// </summary>
        public string FindName(string url)
        {
            var uri = new Uri(url);
            var path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/').Replace('/', '\\');
            if (path.Length == 0 || path.EndsWith("\\"))
                path += "index.html";
            var suffix = "\\" + uri.Host + "\\" + path;
            return pakOfFile.Keys.FirstOrDefault(k => k.EndsWith(suffix, StringComparison.OrdinalIgnoreCase) ||
                (string.Equals(k, path, StringComparison.OrdinalIgnoreCase) && hostsOfPak[pakOfFile[k]].Contains(uri.Host, StringComparer.OrdinalIgnoreCase)));
        }

        /// <summary>The content of a file of the store, or null.</summary>
        public byte[] Read(string fileName)
        {
            if (!pakOfFile.TryGetValue(fileName, out var pak))
                return null;
            using (var zip = ZipFile.OpenRead(pak))
            using (var stream = zip.GetEntry(fileName.Replace('\\', '/')).Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
