namespace Torvoto.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    ///     The <see cref="IFileSystem"/> of the local disks.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        public bool FileExists(FileName path)
        {
            return path != null && File.Exists(path);
        }

        public bool DirectoryExists(DirectoryName path)
        {
            return path != null && Directory.Exists(path);
        }

        public IEnumerable<FileName> GetFiles(DirectoryName directory, string searchPattern, DirectorySearchOptions searchOptions)
        {
            return Directory.EnumerateFiles(directory, searchPattern, ToSearchOption(searchOptions)).Select(path => new FileName(path));
        }

        public IEnumerable<DirectoryName> GetDirectories(DirectoryName directory, string searchPattern, DirectorySearchOptions searchOptions)
        {
            return Directory.EnumerateDirectories(directory, searchPattern, ToSearchOption(searchOptions)).Select(path => new DirectoryName(path));
        }

        public void CreateDirectory(DirectoryName path)
        {
            Directory.CreateDirectory(path);
        }

        public void Delete(FileName path)
        {
            File.Delete(path);
        }

        public void DeleteDirectory(DirectoryName path, bool recursive = false)
        {
            Directory.Delete(path, recursive);
        }

        public void CopyFile(FileName source, FileName destination, bool overwrite = false)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Copy(source, destination, overwrite);
        }

        public void CopyDirectory(DirectoryName source, DirectoryName destination, string excludedDirectoryName = null, bool overwrite = false)
        {
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            }

            foreach (string directory in Directory.GetDirectories(source))
            {
                string name = Path.GetFileName(directory);
                if (string.Equals(name, excludedDirectoryName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The destination may lie inside the source; it is not copied into itself.
                if (string.Equals(directory, destination, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                this.CopyDirectory(new DirectoryName(directory), destination.CombineDirectory(name), excludedDirectoryName, overwrite);
            }
        }

        private static SearchOption ToSearchOption(DirectorySearchOptions searchOptions)
        {
            return searchOptions == DirectorySearchOptions.IncludeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
        }
    }
}
