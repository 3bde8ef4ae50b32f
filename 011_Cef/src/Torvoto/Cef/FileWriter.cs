using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torvoto.Cef
{
    /// <summary>
    /// Writes the files that pages may write: only those named in its list.
    /// </summary>
    public class FileWriter
    {
        private readonly HashSet<string> writableFiles;

        public FileWriter(IEnumerable<string> writableFiles)
        {
            this.writableFiles = new HashSet<string>((writableFiles ?? Enumerable.Empty<string>()).Select(Path.GetFullPath), StringComparer.OrdinalIgnoreCase);
        }

        public bool Write(string fileName, byte[] content)
        {
            var path = Path.GetFullPath(fileName);
            if (!writableFiles.Contains(path))
                return false;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return true;
        }
    }
}
