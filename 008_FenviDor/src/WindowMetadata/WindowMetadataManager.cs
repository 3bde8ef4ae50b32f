/*
 * Saves build metadata as binary files in a metadata folder under a project directory, and reads
 * those files back into the build's services. One shared instance keeps the directory in _binPath.
 * ApplyMetadata sets that directory from the build context, then passes each cached file through a
 * private Get* reader into the matching service setter. The public Save* methods write those same
 * files, and LoadWndPrm and LoadEvtSeg read window and event data when asked. Each file holds one
 * object graph, written by FastSerializer through a writer that encodes ints in 7-bit form and
 * read back through the matching reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.GraphLibrary.UsedGraphs;
using BuildContexts;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.VariableTag;
using GraphicImages;
using PathUtilities;

namespace WindowMetadata
{
    /// <summary>
    /// Each Save* method and its reader agree only through the file name literal they both use, so
    /// a file renamed in one place must be renamed in its counterpart too. For example,
    /// SaveLibRegMetadata and GetLibRegMetadata both use AddressIdsMetadata.dat.
    /// </summary>
    internal class WindowMetadataManager
    {
        /// <summary>
        /// The single shared instance, created on the first GetInstance call and then kept for the
        /// life of the process.
        /// </summary>
        private static WindowMetadataManager _instance;

        /// <summary>
        /// The project directory that every metadata path is built from. It is assigned only in
        /// ApplyMetadata, so every Save*, Load* and Get* method uses whatever directory the most
        /// recent ApplyMetadata stored.
        /// </summary>
        private DirectoryName _binPath;
        /// <summary>
        /// Every method uses this logger to record a caught exception, so failures are reported
        /// here instead of being thrown to the caller.
        /// </summary>
        private readonly ILoggingService _log;

        /// <summary>
        /// Creates the instance lazily: the first call builds it, and every later call returns that
        /// same object with its current _binPath.
        /// </summary>
        public static WindowMetadataManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new WindowMetadataManager();
            }
            return _instance;
        }

        /// <summary>
        /// Private, so the only way to get an instance is GetInstance. The logger is resolved once
        /// from the IoC container here, not on each call.
        /// </summary>
        private WindowMetadataManager()
        {
            _log = Torvoto.Infrastructure.IoC.Resolve<ILoggingService>();
        }

        /// <summary>
        /// Points the manager at the context's bin path and then pushes each cached file into its
        /// service. _binPath must be assigned first, because every Get* call below builds its path
        /// from it. A file that is missing, unreadable or of the wrong type yields null, and null
        /// is what the service receives.
        /// </summary>
        public void ApplyMetadata([NotNull] IBuildContext buildContext)
        {
            _binPath = buildContext.ProjectDirectory;
            // Each Get* call runs before its setter, so the files are read one at a time in this
            // order. A failure in one file only nulls that one argument, and the later lines still
            // run because every reader catches its own exceptions.
            buildContext.Services.SessionCache().SetVariableTagsCache(GetVariableTagMetadata());
            buildContext.Services.RegisterTableService().SetRegisters(GetLibRegMetadata());
            // The same reader runs twice with different file names. The first argument comes from
            // LibTtfMetadata.dat, written by SaveLibTtfMetadata, and the second from
            // LibPcfMetadata.dat, written by SaveLibPcfMetadata, so either one can be null while
            // the other is filled.
            buildContext.Services.DataLibraryService().SetNameLists(GetLibFontMetadata("LibTtfMetadata.dat"), GetLibFontMetadata("LibPcfMetadata.dat"));
            buildContext.Services.MacroManager().SetUsedGraphs(GetLibImgMetadata());
            buildContext.Services.LogService().SetPictureInfos(GetLibPicMetadata());
            buildContext.Services.TextLibraryProvider().SetTxtLibItms(GetLibTxtMetadata());
            buildContext.Services.AudioLibraryService().SetAudios(GetLibAudMetadata());
            buildContext.Services.ProjectSettingsService().SetFormulas(GetLibRcpMetadata());
            buildContext.Services.DataSampleService().SetDataSamples(GetLibSmpMetadata());
            buildContext.Services.ShutdownService().SetStrings(GetStringTableMetadata());
            buildContext.Services.ProjectLoader().SetHistoryData(GetHistoryDataMetadata());
        }

        /// <summary>
        /// Reads a serialized WndPrm for one window. The name becomes the file name as is, with no
        /// extension added, so it must match the name given to SaveWndPrm. With isSub the suffix is
        /// appended first, so "Main" becomes "Main_SubBin". Returns null when the file is missing
        /// (nothing logged), when reading throws (logged), or when the stored object is not a
        /// WndPrm (nothing logged).
        /// </summary>
        public WndPrm LoadWndPrm(string winname, bool isSub = false)
        {
            WndPrm ret = null;
            if (isSub)
            {
                winname += "_SubBin";
            }
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile(winname);
            // A missing file is an expected case: it skips both the read and the log entry, and
            // the method returns null.
            if (File.Exists((string)dataPath))
            {
                try
                {
                    // The file is opened read-only with FileShare.Read, so other readers can open
                    // it at the same time. The 4096-byte buffer and SequentialScan suit a single
                    // front-to-back pass, and both using blocks dispose the reader and the stream
                    // even when deserialization throws.
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        // The as cast turns a file holding some other type into null instead of
                        // throwing an exception.
                        ret = new FastSerializer().Deserialize(br) as WndPrm;
                    }
                }
                catch (Exception ex)
                {
                    // The log entry carries the label GetWndPrm, so search the logs for that text
                    // when tracing this method.
                    _log.Error($"[WindowMetadataManager] GetWndPrm failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the event segment using the same file name pattern as SaveEvtSet:
        /// EvtSegMetadata.dat when isSub is false and EvtSegMetadata_SubBin.dat when it is true, so
        /// the two variants live side by side. Returns null on a missing file, on a read error
        /// (which is logged) or when the file holds a different type.
        /// </summary>
        public EvtSeg LoadEvtSeg(bool isSub)
        {
            EvtSeg ret = null;
            var filename = string.Format("EvtSegMetadata{0}.dat", isSub ? "_SubBin" : string.Empty);
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile(filename);
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        // As in LoadWndPrm, a stored object of another type becomes null here
                        // without any log entry.
                        ret = new FastSerializer().Deserialize(br) as EvtSeg;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error($"[WindowMetadataManager] GetEvtSeg failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes the list to AddressIdsMetadata.dat, the file GetLibRegMetadata reads. The file
        /// name does not follow the method name, so keep both literals in step.
        /// </summary>
        public void SaveLibRegMetadata(List<RegistrationItems.FrmItemRecord> addressIdsCache)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                // CreateDirectory makes any missing folders along the path and does nothing if the
                // folder already exists, so the first save into a fresh project still works.
                Directory.CreateDirectory((string)directory);
                // File.Create replaces any earlier file of the same name with an empty one, so
                // each save overwrites the previous contents in full rather than appending.
                using (var fileStream = File.Create((string)directory.CombineFile("AddressIdsMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    // The object is handed to the serializer as is, whether it is null or an empty
                    // list; what gets written for null is decided by FastSerializer.
                    new FastSerializer().Serialize(bw, addressIdsCache);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller cannot tell the save
                // failed. If the failure happens after File.Create, the file may be left empty or
                // partly written, and the matching reader will then return null or log its own
                // failure.
                _log.Error("[WindowMetadataManager] SaveLibRegMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the list to LibTtfMetadata.dat. ApplyMetadata reads it back through
        /// GetLibFontMetadata and passes it as the first name list to SetNameLists.
        /// </summary>
        public void SaveLibTtfMetadata(List<string> fonts)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibTtfMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, fonts);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibTtfMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the list to LibPcfMetadata.dat. ApplyMetadata reads it back through
        /// GetLibFontMetadata and passes it as the second name list to SetNameLists.
        /// </summary>
        public void SaveLibPcfMetadata(List<string> fonts)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibPcfMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, fonts);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibPcfMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Save image metadata.
        /// </summary>
        public void SaveLibImgMetadata(List<UsedGraphKey> images)
        {
            // The image keys go to LibImgMetadata.dat, which ApplyMetadata reads back for
            // MacroManager().SetUsedGraphs.
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibImgMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, images);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibImgMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the pictures to LibPicMetadata.dat. GetLibPicMetadata reads them back, and
        /// ApplyMetadata passes them to LogService().SetPictureInfos.
        /// </summary>
        public void SaveLibPicMetadata(List<PictureInfo> pictures)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibPicMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, pictures);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibPicMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the text items to LibTxtMetadata.dat, which ApplyMetadata reads back for
        /// TextLibraryProvider().SetTxtLibItms.
        /// </summary>
        public void SaveLibTxtMetadata(List<TxtLibItm> texts)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibTxtMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, texts);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibTxtMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the audio models to LibAudMetadata.dat, which ApplyMetadata reads back for
        /// AudioLibraryService().SetAudios.
        /// </summary>
        public void SaveLibAudMetadata(List<AudioFileModel> audios)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibAudMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, audios);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibAudMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the formulas to LibRcpMetadata.dat, which ApplyMetadata reads back for
        /// ProjectSettingsService().SetFormulas.
        /// </summary>
        public void SaveLibRcpMetadata(List<FormulaModel> formulas)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibRcpMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, formulas);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibRcpMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the data samples to LibSmpMetadata.dat, which ApplyMetadata reads back for
        /// DataSampleService().SetDataSamples.
        /// </summary>
        public void SaveLibSmpMetadata(List<DataSampleModel> dataSamples)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("LibSmpMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, dataSamples);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveLibSmpMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes the list given as dataSamples to StringTableMetadata.dat. GetStringTableMetadata
        /// reads it back for ShutdownService().SetStrings.
        /// </summary>
        public void SaveStringTableMetadata(List<string> dataSamples)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile("StringTableMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, dataSamples);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveStringTableMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Writes to the file name exactly as given, with no suffix or extension added. LoadWndPrm
        /// appends _SubBin for sub windows, so a sub window must be saved under a name that already
        /// ends in _SubBin if it is to be found again.
        /// </summary>
        public void SaveWndPrm(string filename, WndPrm wp)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile(filename)))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, wp);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveWndPrm failed.", ex);
            }
        }

        /// <summary>
        /// Builds the same EvtSegMetadata file name as LoadEvtSeg from isSub, so each flag value
        /// keeps its own file and saving one never overwrites the other.
        /// </summary>
        public void SaveEvtSet(EvtSeg evt, bool isSub)
        {
            var filename = string.Format("EvtSegMetadata{0}.dat", isSub ? "_SubBin" : string.Empty);
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                using (var fileStream = File.Create((string)directory.CombineFile(filename)))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, evt);
                }
            }
            catch (Exception ex)
            {
                _log.Error("[WindowMetadataManager] SaveEvtSet failed.", ex);
            }
        }

        /// <summary>
        /// Save variable tag metadata.
        /// </summary>
        public void SaveVariableTagMetadata(Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> variableTagsCache)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                // The dictionary keyed by Guid, and within that by string, goes to
                // VariableTagMetadata.dat. ApplyMetadata reads this file first and passes it to
                // SessionCache().SetVariableTagsCache.
                using (var fileStream = File.Create((string)directory.CombineFile("VariableTagMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, variableTagsCache);
                }
            }
            catch (Exception ex)
            {
                _log.Error($"[WindowMetadataManager] SaveVariableTagMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Save history data metadata.
        /// </summary>
        public void SaveHistoryDataMetadata(Dictionary<Guid, List<HistoryDataXmlModel>> histories)
        {
            try
            {
                var directory = PathProvider.MetadatasDirectory((string)_binPath);
                Directory.CreateDirectory((string)directory);
                // The histories keyed by Guid go to HistoryDataMetadata.dat. ApplyMetadata reads
                // this file last and passes it to ProjectLoader().SetHistoryData.
                using (var fileStream = File.Create((string)directory.CombineFile("HistoryDataMetadata.dat")))
                using (var bw = new BinaryWriterWith7BitEncodedInts(fileStream))
                {
                    new FastSerializer().Serialize(bw, histories);
                }
            }
            catch (Exception ex)
            {
                _log.Error($"[WindowMetadataManager] SaveHistoryDataMetadata failed.", ex);
            }
        }

        /// <summary>
        /// Reads AddressIdsMetadata.dat for RegisterTableService().SetRegisters. Unlike the other
        /// readers, it copies the deserialized list into a new List, so the service receives a
        /// different list object from the one the serializer returned. The result stays null if the
        /// file is missing, unreadable or not a list of FrmItemRecord.
        /// </summary>
        private List<RegistrationItems.FrmItemRecord> GetLibRegMetadata()
        {
            List<RegistrationItems.FrmItemRecord> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("AddressIdsMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        var data = new FastSerializer().Deserialize(br) as List<RegistrationItems.FrmItemRecord>;
                        // This check keeps a wrong-typed file from reaching the List constructor,
                        // which throws when given a null source. In that case ret simply stays
                        // null.
                        if (data != null)
                        {
                            ret = new List<RegistrationItems.FrmItemRecord>(data);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibRegMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Serves both font lists, taking the file name from the caller. LibTtfMetadata.dat and
        /// LibPcfMetadata.dat are read by the same code and logged under one label, so a log entry
        /// does not say which of the two failed.
        /// </summary>
        private List<string> GetLibFontMetadata(string fileName)
        {
            List<string> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile(fileName);
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<string>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibFontMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibImgMetadata.dat, written by SaveLibImgMetadata. Returns null on a missing file,
        /// a logged read error or another stored type.
        /// </summary>
        private List<UsedGraphKey> GetLibImgMetadata()
        {
            List<UsedGraphKey> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibImgMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<UsedGraphKey>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibImgMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibPicMetadata.dat, written by SaveLibPicMetadata, and returns null in the same
        /// three cases as the other readers.
        /// </summary>
        private List<PictureInfo> GetLibPicMetadata()
        {
            List<PictureInfo> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibPicMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<PictureInfo>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibPicMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibTxtMetadata.dat, written by SaveLibTxtMetadata. Returns null when the file is
        /// missing, unreadable or not a list of TxtLibItm.
        /// </summary>
        private List<TxtLibItm> GetLibTxtMetadata()
        {
            List<TxtLibItm> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibTxtMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<TxtLibItm>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibTxtMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibAudMetadata.dat, written by SaveLibAudMetadata. Returns null when the file is
        /// missing, unreadable or not a list of AudioFileModel.
        /// </summary>
        private List<AudioFileModel> GetLibAudMetadata()
        {
            List<AudioFileModel> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibAudMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<AudioFileModel>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibAudMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibRcpMetadata.dat, written by SaveLibRcpMetadata. Returns null when the file is
        /// missing, unreadable or not a list of FormulaModel.
        /// </summary>
        private List<FormulaModel> GetLibRcpMetadata()
        {
            List<FormulaModel> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibRcpMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<FormulaModel>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibRcpMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads LibSmpMetadata.dat, written by SaveLibSmpMetadata. Returns null when the file is
        /// missing, unreadable or not a list of DataSampleModel.
        /// </summary>
        private List<DataSampleModel> GetLibSmpMetadata()
        {
            List<DataSampleModel> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("LibSmpMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<DataSampleModel>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetLibSmpMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads StringTableMetadata.dat, written by SaveStringTableMetadata. Returns null when the
        /// file is missing, unreadable or not a list of strings.
        /// </summary>
        private List<string> GetStringTableMetadata()
        {
            List<string> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("StringTableMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as List<string>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetStringTableMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Get variable tag metadata.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> GetVariableTagMetadata()
        {
            Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> ret = null;
            // Reads the file written by SaveVariableTagMetadata. The as cast must name the exact
            // nested dictionary type, so a file saved with a different key or value type comes
            // back as null.
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("VariableTagMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetVariableTagMetadata failed.", ex);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads HistoryDataMetadata.dat, written by SaveHistoryDataMetadata. Returns null when the
        /// file is missing, unreadable or not a dictionary of that exact type.
        /// </summary>
        private Dictionary<Guid, List<HistoryDataXmlModel>> GetHistoryDataMetadata()
        {
            Dictionary<Guid, List<HistoryDataXmlModel>> ret = null;
            var dataPath = PathProvider.MetadatasDirectory((string)_binPath).CombineFile("HistoryDataMetadata.dat");
            if (File.Exists((string)dataPath))
            {
                try
                {
                    using (var fileStream = new FileStream((string)dataPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                    using (var br = new BinaryReaderWith7BitEncodedInts(fileStream))
                    {
                        ret = new FastSerializer().Deserialize(br) as Dictionary<Guid, List<HistoryDataXmlModel>>;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[WindowMetadataManager] GetHistoryDataMetadata failed.", ex);
                }
            }
            return ret;
        }
    }
}
