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
