namespace Torvoto
{
    using System.IO;

    /// <summary>
    ///     The path of a folder.
    /// </summary>
    public sealed class DirectoryName : PathName
    {
        public DirectoryName(string path)
            : base(path)
        {
        }

        /// <summary>The folder name of <paramref name="path"/>, or null for a null or empty path.</summary>
        /// <summary>The same path as the IDE host's path type: the add-in's code hands paths both ways.</summary>
        public static implicit operator ICSharpCode.Core.DirectoryName(DirectoryName path)
        {
            return path == null ? null : new ICSharpCode.Core.DirectoryName(path);
        }

        public static implicit operator DirectoryName(ICSharpCode.Core.DirectoryName path)
        {
            return path == null ? null : new DirectoryName(path);
        }

        public static DirectoryName Create(string path)
        {
            return string.IsNullOrEmpty(path) ? null : new DirectoryName(path);
        }

        /// <summary>The file <paramref name="fileName"/> (a name or a relative path) in this folder.</summary>
        public FileName CombineFile(string fileName)
        {
            return new FileName(Path.Combine(this, fileName));
        }

        /// <summary>The folder <paramref name="directoryName"/> (a name or a relative path) in this folder.</summary>
        public DirectoryName CombineDirectory(string directoryName)
        {
            return new DirectoryName(Path.Combine(this, directoryName));
        }

        /// <summary>This folder's own name, the last part of its path (the packagers copy a setup folder under it).</summary>
        public string GetDirectoryEntryName()
        {
            return Path.GetFileName(((string)this).TrimEnd('\\', '/'));
        }
    }
}
