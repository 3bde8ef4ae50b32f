/*
 * Works out which tracked inputs of a project changed since the last save by comparing freshly
 * collected file and database-table metadata with a snapshot stored on disk. Initialize must run
 * first: it takes the current list and snapshot path from the subclass, reads the snapshot with
 * FastSerializer and sets AnyFileChanged, ChangedFileMetadatas and IsConnectInfoMetadatChanged.
 * Subclasses build their list with the protected helpers, which skip absent files and empty
 * tables. SaveMetadatas then writes the current list as the next snapshot, using the path and list
 * Initialize stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DAL;
using Torvoto;

namespace FenviDor.Build.Metadata
{
    public abstract class MetadataManager
    {
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Holds the metadata just collected by GetFileMetadatas, not the saved snapshot;
        /// SaveMetadatas persists this list.
        /// </summary>
        private IList<FileMetadata> _oldMetadatas;
        private FileName _fileName;
        public DirectoryName ProjectDirectory { get; private set; }
        public bool AnyFileChanged { get; private set; }
        public IList<FileMetadata> ChangedFileMetadatas { get; private set; }
        public bool IsConnectInfoMetadatChanged { get; private set; }

        protected MetadataManager([NotNull] ILoggingService loggingService)
        {
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            _loggingService = loggingService;
        }

        public void Initialize([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            ProjectDirectory = projectDirectory;

            // ProjectDirectory is assigned before these calls because both subclass hooks build
            // their results from it.
            _oldMetadatas = GetFileMetadatas();
            _fileName = GetMetadataFileName();
            ChangedFileMetadatas = new List<FileMetadata>(); //全新生成

            var oldFilesMetadata = DeserializeMetadata(_fileName);

            // With no usable snapshot, whether missing, unreadable or corrupt, everything counts
            // as changed and ChangedFileMetadatas becomes the same list instance as the current
            // metadata.
            if (oldFilesMetadata == null)
            {
                AnyFileChanged = true;
                ChangedFileMetadatas = _oldMetadatas;
                return;
            }

            // Entries match only as FileMetadata.FileMetadataComparer decides; duplicate snapshot
            // entries collapse into one, which lowers the count used below.
            var oldFilesHashSet = new HashSet<FileMetadata>(FileMetadata.FileMetadataComparer);

            foreach (FileMetadata oldMetadata in oldFilesMetadata.Metadatas)
            {
                oldFilesHashSet.Add(oldMetadata);
            }

            var anyFileChanged = false;

            foreach (var newMetadata in _oldMetadatas)
            {
                // An entry found in the snapshot is unchanged; a new or modified entry falls
                // through and is recorded.
                if (oldFilesHashSet.Contains(newMetadata))
                    continue;
                
                anyFileChanged = true;
                
                ChangedFileMetadatas.Add(newMetadata);

                if (newMetadata.FileName.Equals(@"HMI\System\ConnectInfo.cfg"))
                {
                    IsConnectInfoMetadatChanged = true;
                }
            }

            // The count check catches removals: with 3 snapshot entries and 2 current ones that
            // all match, the loop finds nothing, but 2 != 3 still makes the result true.
            AnyFileChanged = _oldMetadatas.Count != oldFilesHashSet.Count || anyFileChanged; //有新增
        }

        protected void AddIfExists(ICollection<FileMetadata> metadatas, FileName fileName)
        {
            if (!File.Exists(fileName))
                return;

            metadatas.Add(GetFileMetadata(fileName));
        }

        /// <summary>
        /// The first returned row's UpdatedTime becomes the last-write time; a null or empty result
        /// adds nothing.
        /// </summary>
        protected void AddDBFile(ICollection<FileMetadata> metadatas, string tableName)
        {
            var dataTable = FSTablesInfoDAL.GetFSTableInfo(tableName);

            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;

            metadatas.Add(new FileMetadata
            {
                FileName = tableName,
                LastWriteDateTime = (DateTime) dataTable.Rows[0]["UpdatedTime"]
            });
        }

        /// <summary>
        /// The name with a trailing "%" is passed as a pattern; each returned row becomes one entry
        /// named by its TableName column and stamped with its UpdatedTime.
        /// </summary>
        protected void AddDBFiles(ICollection<FileMetadata> metadatas, string tableName)
        {
            var dataTable = FSTablesInfoDAL.GetFSTableInfos(tableName + "%");

            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;

            foreach (DataRow row in dataTable.Rows)
            {
                metadatas.Add(new FileMetadata
                {
                    FileName = row["TableName"].ToString(),
                    LastWriteDateTime = (DateTime) row["UpdatedTime"]
                });
            }
        }

        /// <summary>
        /// Resolves against ProjectDirectory, so it is only usable once Initialize has set it.
        /// </summary>
        protected FileMetadata GetFileMetadata(FileName fileName)
        {
            return (FileMetadata) Converters3.BuildLog.BaohUR1T7v(ProjectDirectory, fileName);
        }

        protected abstract IList<FileMetadata> GetFileMetadatas();

        /// <summary>
        /// Returns null for a missing file or any exception while reading; I/O, access,
        /// serialization, cast and format errors are logged as warnings, anything else as an error,
        /// and Initialize treats null as no snapshot.
        /// </summary>
        private FilesMetadata DeserializeMetadata(FileName fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                using (
                    var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096,
                        FileOptions.SequentialScan))
                using (var reader = new BinaryReaderWith7BitEncodedInts(stream))
                {
                    return (FilesMetadata) new FastSerializer().Deserialize(reader);
                }
            }
            catch (IOException exception)
            {
                _loggingService.Warn(exception);
                return null;
            }
            catch (UnauthorizedAccessException exception)
            {
                _loggingService.Warn(exception);
                return null;
            }
            catch (SerializationException exception)
            {
                _loggingService.Warn(exception);
                return null;
            }
            catch (InvalidCastException exception)
            {
                _loggingService.Warn(exception);
                return null;
            }
            catch (FormatException exception)
            {
                _loggingService.Warn(exception);
                return null;
            }
            catch (Exception exception)
            {
                _loggingService.Error(exception);
                return null;
            }
        }

        public void SaveMetadatas()
        {
            // Only I/O and access failures are logged and swallowed here; other exceptions reach
            // the caller.
            try
            {
                // Creating the parent folder lets the first save succeed; File.Create then
                // overwrites any earlier snapshot.
                Directory.CreateDirectory(_fileName.GetParentDirectory());

                using (var stream = File.Create(_fileName))
                using (var writer = new BinaryWriterWith7BitEncodedInts(stream))
                {
                    // ToList builds a new list from the current metadata for the serializer to
                    // write.
                    new FastSerializer().Serialize(writer, new FilesMetadata
                    {
                        Metadatas = _oldMetadatas.ToList()
                    });
                }
            }
            catch (IOException exception)
            {
                _loggingService.Warn(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                _loggingService.Warn(exception);
            }
        }

        protected abstract FileName GetMetadataFileName();
    }
}
