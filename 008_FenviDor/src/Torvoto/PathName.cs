namespace Torvoto
{
    using System;
    using System.IO;

    /// <summary>
    ///     A path of a file or folder, kept normalized (full separators, no trailing separator) and compared
    ///     without regard to case, as the file system of the program's platform does.
    /// </summary>
    public abstract class PathName : IEquatable<PathName>
    {
        private readonly string normalizedPath;

        protected PathName(string path)
        {
            ArgumentCheck.IsNotEmpty(path, "path");

            this.normalizedPath = Normalize(path);
        }

        public static implicit operator string(PathName path)
        {
            return path == null ? null : path.normalizedPath;
        }

        public static bool operator ==(PathName left, PathName right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PathName left, PathName right)
        {
            return !Equals(left, right);
        }

        /// <summary>The normalized full path (007's project updater reads it so).</summary>
        public string FullPath
        {
            get { return this.normalizedPath; }
        }

        /// <summary>The folder that holds this file or folder; null for a root.</summary>
        public DirectoryName GetParentDirectory()
        {
            return DirectoryName.Create(Path.GetDirectoryName(this.normalizedPath));
        }

        public bool Equals(PathName other)
        {
            return !ReferenceEquals(other, null)
                   && string.Equals(this.normalizedPath, other.normalizedPath, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PathName);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.normalizedPath);
        }

        public override string ToString()
        {
            return this.normalizedPath;
        }

        private static string Normalize(string path)
        {
            string result = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            if (Path.DirectorySeparatorChar != '\\')
            {
                // Paths written for Windows keep their meaning on other systems.
                result = result.Replace('\\', Path.DirectorySeparatorChar);
            }

            string root = Path.GetPathRoot(result) ?? string.Empty;
            while (result.Length > root.Length && result[result.Length - 1] == Path.DirectorySeparatorChar)
            {
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }
    }
}
