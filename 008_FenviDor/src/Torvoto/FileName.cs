namespace Torvoto
{
    using System.IO;

    /// <summary>
    ///     The path of a file.
    /// </summary>
    public sealed class FileName : PathName
    {
        public FileName(string path)
            : base(path)
        {
        }

        /// <summary>The file name of <paramref name="path"/>, or null for a null or empty path.</summary>
        /// <summary>The same path as the IDE host's path type: the add-in's code hands paths both ways.</summary>
        public static implicit operator ICSharpCode.Core.FileName(FileName path)
        {
            return path == null ? null : new ICSharpCode.Core.FileName(path);
        }

        public static implicit operator FileName(ICSharpCode.Core.FileName path)
        {
            return path == null ? null : new FileName(path);
        }

        public static FileName Create(string path)
        {
            return string.IsNullOrEmpty(path) ? null : new FileName(path);
        }

        public string GetFileName()
        {
            return Path.GetFileName(this);
        }

        public string GetFileNameWithoutExtension()
        {
            return Path.GetFileNameWithoutExtension(this);
        }

        /// <summary>The extension with its dot, e.g. ".fsprj"; empty when there is none.</summary>
        public string GetExtension()
        {
            return Path.GetExtension(this);
        }
    }
}
