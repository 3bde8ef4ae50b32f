namespace Torvoto.Services
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    ///     File operations that report a failure as an <see cref="IOException"/> naming the path, in the words of the
    ///     <see cref="IStringParser"/>.
    /// </summary>
    public static class FileSystemExtensionMethods
    {
        public static void CreateDirectory(this IFileSystem fileSystem, DirectoryName path, IStringParser stringParser)
        {
            Run(() => fileSystem.CreateDirectory(path), stringParser, "The folder {0} cannot be created.", path);
        }

        /// <summary>Deletes what the folder holds, or creates it where it does not exist.</summary>
        public static void ClearOrCreateDirectory(this IFileSystem fileSystem, DirectoryName path, IStringParser stringParser)
        {
            if (fileSystem.DirectoryExists(path))
            {
                DeleteDirectory(fileSystem, path, true, stringParser);
            }

            CreateDirectory(fileSystem, path, stringParser);
        }

        public static void DeleteDirectory(this IFileSystem fileSystem, DirectoryName path, bool recursive, IStringParser stringParser)
        {
            Run(() => fileSystem.DeleteDirectory(path, recursive), stringParser, "The folder {0} cannot be deleted.", path);
        }

        /// <summary>Deletes the folders named <paramref name="directoryName"/> found in <paramref name="path"/>.</summary>
        public static void DeleteSubDirectories(this IFileSystem fileSystem, DirectoryName path, IStringParser stringParser, string directoryName, DirectorySearchOptions searchOptions)
        {
            if (!fileSystem.DirectoryExists(path))
            {
                return;
            }

            // Deepest first, so a folder is gone before its parent is deleted.
            foreach (DirectoryName directory in fileSystem.GetDirectories(path, directoryName, searchOptions).OrderByDescending(d => ((string)d).Length).ToList())
            {
                if (fileSystem.DirectoryExists(directory))
                {
                    DeleteDirectory(fileSystem, directory, true, stringParser);
                }
            }
        }

        public static void Delete(this IFileSystem fileSystem, FileName path, IStringParser stringParser)
        {
            Run(() => fileSystem.Delete(path), stringParser, "The file {0} cannot be deleted.", path);
        }

        public static void CopyFile(this IFileSystem fileSystem, FileName source, FileName destination, IStringParser stringParser, bool overwrite)
        {
            Run(() => fileSystem.CopyFile(source, destination, overwrite), stringParser, "The file {0} cannot be copied.", source);
        }

        public static void CopyDirectory(this IFileSystem fileSystem, DirectoryName source, DirectoryName destination, IStringParser stringParser, string excludedDirectoryName = null)
        {
            Run(() => fileSystem.CopyDirectory(source, destination, excludedDirectoryName, true), stringParser, "The folder {0} cannot be copied.", source);
        }

        private static void Run(Action action, IStringParser stringParser, string message, PathName path)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new IOException(stringParser.Format(message, path) + " " + ex.Message, ex);
            }
        }
    }
}
