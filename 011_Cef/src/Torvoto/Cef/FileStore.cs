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

        public FileStore(IEnumerable<ResourceOverride> overrides)
        {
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
