// Stand-in for the IDE host's ICSharpCode.Core path value types (PathName, FileName, DirectoryName):
// a normalized path that compares without regard to case and to the kind of slash.
using System;
using System.IO;

namespace ICSharpCode.Core
{
    public abstract class PathName
    {
        protected readonly string normalizedPath;

        protected PathName(string path)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (path.Length == 0) throw new ArgumentException("The empty string is not a valid path");
            normalizedPath = FileUtility.NormalizePath(path);
        }

        public static implicit operator string(PathName path)
        {
            return path == null ? null : path.normalizedPath;
        }

        public override string ToString()
        {
            return normalizedPath;
        }

        /// <summary>The normalized full path (007's project updater reads it).</summary>
        public string FullPath
        {
            get { return normalizedPath; }
        }

        /// <summary>The folder that holds this path; null for a root.</summary>
        public DirectoryName GetParentDirectory()
        {
            string parent = Path.GetDirectoryName(normalizedPath);
            return string.IsNullOrEmpty(parent) ? null : new DirectoryName(parent);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PathName;
            return other != null && other.GetType() == GetType()
                   && string.Equals(normalizedPath, other.normalizedPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(normalizedPath);
        }
    }

    public sealed class FileName : PathName, IEquatable<FileName>
    {
        public FileName(string path) : base(path) { }

        /// <summary>A FileName, or null for a null or empty path.</summary>
        public static FileName Create(string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? null : new FileName(fileName);
        }

        public string GetFileName()
        {
            return Path.GetFileName(normalizedPath);
        }

        public string GetFileNameWithoutExtension()
        {
            return Path.GetFileNameWithoutExtension(normalizedPath);
        }

        public string GetExtension()
        {
            return Path.GetExtension(normalizedPath);
        }

        public bool Equals(FileName other)
        {
            return Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(FileName left, FileName right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(FileName left, FileName right)
        {
            return !(left == right);
        }
    }

    public sealed class DirectoryName : PathName, IEquatable<DirectoryName>
    {
        public DirectoryName(string path) : base(path) { }

        public FileName CombineFile(string fileName)
        {
            return new FileName(Path.Combine(normalizedPath, fileName));
        }

        public DirectoryName CombineDirectory(string directoryName)
        {
            return new DirectoryName(Path.Combine(normalizedPath, directoryName));
        }

        public bool Equals(DirectoryName other)
        {
            return Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(DirectoryName left, DirectoryName right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(DirectoryName left, DirectoryName right)
        {
            return !(left == right);
        }
    }
}
