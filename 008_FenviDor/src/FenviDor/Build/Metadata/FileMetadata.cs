/*
 * FileMetadata records a file's name, last write time and length, and supplies a shared equality
 * comparer that treats two records as equal only when all three values match. The comparer is a
 * private nested class, created once by the static constructor and exposed through a static
 * property.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Build.Metadata
{
    [Serializable]
    public class FileMetadata
    {
        private static readonly IEqualityComparer<FileMetadata> fileMetadataComparer;
            
        public static IEqualityComparer<FileMetadata> FileMetadataComparer => fileMetadataComparer;

        private string fileName;

        private DateTime lastWriteDateTime;

        private long length;

        static FileMetadata()
        {
            fileMetadataComparer = new FileMetadataEqualityComparer();
        }

        public FileMetadata()
        {
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public DateTime LastWriteDateTime
        {
            get { return lastWriteDateTime; }
            set { lastWriteDateTime = value; }
        }

        public long Length
        {
            get { return length; }
            set { length = value; }
        }

        private sealed class FileMetadataEqualityComparer : IEqualityComparer<FileMetadata>
        {
            public bool Equals(FileMetadata a, FileMetadata b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }

                if (ReferenceEquals(a, null))
                {
                    return false;
                }

                if (ReferenceEquals(b, null))
                {
                    return false;
                }

                // Objects of different runtime types never compare equal, even when their field
                // values are identical.
                if (a.GetType() != b.GetType())
                {
                    return false;
                }

                // The name comparison is ordinal and case-sensitive, so names that differ only in
                // case count as different files.
                return string.Equals(a.FileName, b.FileName) && a.LastWriteDateTime.Equals(b.LastWriteDateTime) && a.Length == b.Length;
            }

            public int GetHashCode(FileMetadata a)
            {
                // Mixes the three hashes by multiplying by 397 and XOR-ing; a null FileName
                // contributes 0 instead of throwing, consistent with Equals treating two null
                // names as equal.
                return ((a.FileName?.GetHashCode() ?? 0) * 397 ^ a.LastWriteDateTime.GetHashCode()) * 397 ^ a.Length.GetHashCode();
            }
        }
    }
}
