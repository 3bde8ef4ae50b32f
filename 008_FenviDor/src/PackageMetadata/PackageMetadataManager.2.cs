/*
 * Tracks a single input, the file that PackageFinder.BuildStepTracker.Pk9MofdHT5 yields for the
 * project, and keeps its snapshot as PackageMetadata.dat inside the directory that
 * Converters4.PathResolver.GMP0WSXlIf returns for the project path.
 */
using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Metadata;

namespace PackageMetadata
{
    internal class PackageMetadataManager : MetadataManager
    {
        private static readonly string MetadataFileName;

        public PackageMetadataManager([NotNull] ILoggingService loggingService)
            : base(loggingService)
        {
        }

        protected override IList<FileMetadata> GetFileMetadatas()
        {
            return new List<FileMetadata>
            {
                GetFileMetadata(PackageFinder.BuildStepTracker.Pk9MofdHT5(ProjectDirectory))
            };
        }

        protected override FileName GetMetadataFileName()
        {
            return ((DirectoryName) Converters4.PathResolver.GMP0WSXlIf((string) (PathName) ProjectDirectory))
                .CombineFile(MetadataFileName);
        }

        /// <summary>
        /// Sets the snapshot file name before any instance can build its path from it.
        /// </summary>
        static PackageMetadataManager()
        {
            MetadataFileName = "PackageMetadata.dat";
        }
    }
}
