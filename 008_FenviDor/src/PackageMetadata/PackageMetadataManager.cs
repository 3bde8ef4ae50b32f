/*
 * Tracks a package build's inputs as one entry, the project's files-metadata file obtained from
 * ProjectMetadataManager. The package therefore counts as changed whenever that file's metadata
 * differs from the copy saved in PackageMetadata.dat under the project's metadata directory.
 */
using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Metadata;
using PathUtilities;
using ProjectMetadata;

namespace PackageMetadata
{
    internal class PackageMetadataManager : MetadataManager
    {
        /// <summary>
        /// Set to a string in the static constructor and cast back to string when the path is
        /// built.
        /// </summary>
        private static readonly object MetadataFileName;

        public PackageMetadataManager([NotNull] ILoggingService loggingService)
            : base(loggingService)
        {
        }

        protected override IList<FileMetadata> GetFileMetadatas()
        {
            return new List<FileMetadata>
            {
                GetFileMetadata(ProjectMetadataManager.GetFilesMetadataFileName(ProjectDirectory))
            };
        }

        protected override FileName GetMetadataFileName()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            return PathProvider.MetadatasDirectory((string)ProjectDirectory)
                .CombineFile((string) MetadataFileName);
        }

        static PackageMetadataManager()
        {
            MetadataFileName = "PackageMetadata.dat";
        }
    }
}
