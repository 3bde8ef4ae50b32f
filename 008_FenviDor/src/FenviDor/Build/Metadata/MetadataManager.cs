/*
 * Detects which project inputs changed since the last build. It compares a freshly gathered list
 * of file metadata against a list stored in a binary metadata file. Subclasses supply the current
 * entries through GetFileMetadatas, usually built with AddIfExists, AddDBFile and AddDBFiles, and
 * they also supply the stored file's location. Initialize must run first: it records the project
 * directory, gathers the entries, reads the stored ones and sets the change flags and list.
 * SaveMetadatas then writes the current entries back, so the next Initialize compares against
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using AddressMapping;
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
        /// Holds the entries gathered from the current state by GetFileMetadatas in Initialize,
        /// which is what SaveMetadatas writes out.
        /// </summary>
        private IList<FileMetadata> _savedMetadatas;

        private FileName _metadataFileName;

        /// <summary>
        ///     文件是否发生变化。
        /// </summary>
        public bool AnyFileChanged { get; private set; }

        public IList<FileMetadata> ChangedFileMetadatas { get; private set; }

        /// <summary>
        ///     工作目录。
        /// </summary>
        public DirectoryName ProjectDirectory { get; private set; }

        public bool IsConnectInfoMetadatChanged { get; private set; }

        protected MetadataManager([NotNull] ILoggingService loggingService)
        {
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
        }

        /// <summary>
        ///     加载项目目录下文件的元数据信息。
        /// </summary>
        public void Initialize([NotNull] DirectoryName projectDirectory)
        {
            // ReSharper disable once JoinNullCheckWithUsage
            if (projectDirectory == null)
            {
                throw new ArgumentNullException(nameof(projectDirectory));
            }

            ProjectDirectory = projectDirectory;

            _savedMetadatas = GetFileMetadatas();
            _metadataFileName = GetMetadataFileName();

            ChangedFileMetadatas = new List<FileMetadata>();

            // A missing, unreadable or undeserializable file yields null, and then every current
            // entry counts as changed. ChangedFileMetadatas becomes the same list instance as
            // _savedMetadatas.
            var savedMetadata = FormMetadataFile(_metadataFileName);
            if (savedMetadata == null)
            {
                ChangedFileMetadatas = _savedMetadatas;
                AnyFileChanged = true;
            }
            else
            {
                // Membership uses FileMetadata.FileMetadataComparer, so duplicate stored entries
                // collapse into one.
                var savedMetadataSet = new HashSet<FileMetadata>(FileMetadata.FileMetadataComparer);
                foreach (var metadata in savedMetadata.Metadatas)
                {
                    savedMetadataSet.Add(metadata);
                }

                var isOriginalMetadataChanged = false;
                foreach (var currentMetadata in _savedMetadatas)
                {
                    if (savedMetadataSet.Contains(currentMetadata))
                    {
                        continue;
                    }

                    isOriginalMetadataChanged = true;

                    ChangedFileMetadatas.Add(currentMetadata);

                    // Only an entry with exactly this relative path raises the connection-info
                    // flag.
                    if (currentMetadata.FileName.Equals(@"HMI\System\ConnectInfo.cfg"))
                    {
                        IsConnectInfoMetadatChanged = true;
                    }
                }

                // Removals surface only through the count check. With 3 stored entries and 2
                // current ones that both match, nothing is added to ChangedFileMetadatas, yet 2 !=
                // 3 still makes AnyFileChanged true.
                AnyFileChanged = _savedMetadatas.Count != savedMetadataSet.Count || isOriginalMetadataChanged;
            }
        }

        protected abstract IList<FileMetadata> GetFileMetadatas();

        /// <summary>
        ///     如果文件存在，则将文件名添加到集合中。
        /// </summary>
        protected void AddIfExists(ICollection<FileMetadata> metadatas, FileName fileName)
        {
            // Files that do not exist are skipped silently rather than recorded.
            if (File.Exists(fileName))
            {
                metadatas.Add(GetFileMetadata(fileName));
            }
        }

        protected void AddDBFile(ICollection<FileMetadata> metadatas, string tableName)
        {
            var dbFile = FSTablesInfoDAL.GetFSTableInfo(tableName);

            // The table name stands in as the entry's file name, and only the first row's
            // UpdatedTime is used. A null result or zero rows adds no entry.
            if (dbFile != null && dbFile.Rows.Count > 0)
            {
                metadatas.Add(new FileMetadata
                {
                    FileName = tableName,
                    LastWriteDateTime = (DateTime)dbFile.Rows[0]["UpdatedTime"]
                });
            }
        }

        protected void AddDBFiles(ICollection<FileMetadata> metadatas, string tableName)
        {
            // The lookup name gets a "%" suffix, and each returned row becomes its own entry,
            // named by its TableName column.
            var dbFiles = FSTablesInfoDAL.GetFSTableInfos(tableName + "%");

            if (dbFiles != null && dbFiles.Rows.Count > 0)
            {
                foreach (DataRow row in dbFiles.Rows)
                {
                    metadatas.Add(new FileMetadata
                    {
                        FileName = row["TableName"].ToString(),
                        LastWriteDateTime = (DateTime)row["UpdatedTime"]
                    });
                }

            }
        }

        protected FileMetadata GetFileMetadata(FileName fileName) => AddressMapper.CreateFileMetadata(ProjectDirectory, fileName);

        /// <summary>
        /// Returns null instead of throwing on every failure, so Initialize falls back to treating
        /// everything as changed. Expected read, cast and format failures are logged as warnings,
        /// and anything else as an error.
        /// </summary>
        private FilesMetadata FormMetadataFile(FileName fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                using (var stream = new FileStream(fileName,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read,
                    4096,
                    FileOptions.SequentialScan))
                using (var reader = new BinaryReaderWith7BitEncodedInts(stream))
                {
                    return (FilesMetadata)new FastSerializer().Deserialize(reader);
                }
            }
            catch (IOException iex)
            {
                _loggingService.Warn(iex);
                return null;
            }
            catch (UnauthorizedAccessException uaex)
            {
                _loggingService.Warn(uaex);
                return null;
            }
            catch (System.Runtime.Serialization.SerializationException see)
            {
                _loggingService.Warn(see);
                return null;
            }
            catch (InvalidCastException ice)
            {
                _loggingService.Warn(ice);
                return null;
            }
            catch (FormatException fe)
            {
                _loggingService.Warn(fe);
                return null;
            }
            catch (Exception ex)
            {
                _loggingService.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Needs Initialize to have set the metadata file name and current entries. It overwrites
        /// any earlier file, logs and swallows only IO and access failures, and lets other
        /// exceptions propagate.
        /// </summary>
        public void SaveMetadatas()
        {
            try
            {
                // Creates the metadata directory if it is not there yet.
                Directory.CreateDirectory(_metadataFileName.GetParentDirectory());
                using (var stream = File.Create(_metadataFileName))
                using (var writer = new BinaryWriterWith7BitEncodedInts(stream))
                {
                    new FastSerializer().Serialize(writer, new FilesMetadata { Metadatas = _savedMetadatas.ToList() });
                }
            }
            catch (IOException iex)
            {
                _loggingService.Warn(iex);
            }
            catch (UnauthorizedAccessException uex)
            {
                _loggingService.Warn(uex);
            }
        }

        protected abstract FileName GetMetadataFileName();
    }
}
