namespace Torvoto.Services
{
    using System.Collections.Generic;

    /// <summary>
    ///     Which folders a search looks in.
    /// </summary>
    public enum DirectorySearchOptions
    {
        /// <summary>The given folder only.</summary>
        None,

        /// <summary>The given folder only.</summary>
        TopDirectoryOnly,

        /// <summary>The given folder and all folders below it.</summary>
        IncludeSubdirectories
    }

    /// <summary>
    ///     Reads the file system.
    /// </summary>
    public interface IReadOnlyFileSystem
    {
        bool FileExists(FileName path);

        bool DirectoryExists(DirectoryName path);

        IEnumerable<FileName> GetFiles(DirectoryName directory, string searchPattern, DirectorySearchOptions searchOptions);

        IEnumerable<DirectoryName> GetDirectories(DirectoryName directory, string searchPattern, DirectorySearchOptions searchOptions);
    }

    /// <summary>
    ///     Reads and changes the file system; <see cref="FileSystemExtensionMethods"/> adds the forms that report
    ///     failures with a localized message.
    /// </summary>
    public interface IFileSystem : IReadOnlyFileSystem
    {
        void CreateDirectory(DirectoryName path);

        void Delete(FileName path);

        void DeleteDirectory(DirectoryName path, bool recursive = false);

        void CopyFile(FileName source, FileName destination, bool overwrite = false);

        /// <summary>
        ///     Copies the files and folders of <paramref name="source"/> into <paramref name="destination"/>, leaving out
        ///     the folders named <paramref name="excludedDirectoryName"/> (e.g. the backups kept inside a project folder).
        /// </summary>
        void CopyDirectory(DirectoryName source, DirectoryName destination, string excludedDirectoryName = null, bool overwrite = false);
    }
}
