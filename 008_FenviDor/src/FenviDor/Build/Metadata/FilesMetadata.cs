/*
 * Serializable container for a list of FileMetadata records, marked with FastSerializerVersion 1.
 */
using System;
using System.Collections.Generic;
using Torvoto;

namespace FenviDor.Build.Metadata
{
    [Serializable]
    [FastSerializerVersion(1)]
    public class FilesMetadata
    {
        private List<FileMetadata> metadatas;

        public List<FileMetadata> Metadatas
        {
            get { return metadatas; }
            set { metadatas = value; }
        }
    }
}
