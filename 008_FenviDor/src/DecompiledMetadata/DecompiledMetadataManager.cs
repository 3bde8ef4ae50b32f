using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Metadata;
using PathUtilities;
using ProjectMetadata;

namespace DecompiledMetadata
{
    internal class DecompiledMetadataManager : MetadataManager
    {
        private static readonly string decompileMetadataFileName = "DecompileMetadata.dat";

        public DecompiledMetadataManager([NotNull] ILoggingService loggingService) : base(loggingService)
        {
        }

        /// <summary>
        /// The list holds only one entry, built from the path that
        /// ProjectMetadataManager.GetFilesMetadataFileName computes for the same project directory.
        /// </summary>
        protected override IList<FileMetadata> GetFileMetadatas()
        {
            return new List<FileMetadata>
            {
                GetFileMetadata(ProjectMetadataManager.GetFilesMetadataFileName(ProjectDirectory))
            };
        }

        protected override FileName GetMetadataFileName()
        {
            return PathProvider.MetadatasDirectory((string)ProjectDirectory).CombineFile(decompileMetadataFileName);
        }
    }
}
