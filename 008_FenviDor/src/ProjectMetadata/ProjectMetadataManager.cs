using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Metadata;
using FenviDor.Hmi;
using PathUtilities;

namespace ProjectMetadata
{
    internal class ProjectMetadataManager : MetadataManager
    {
        private static readonly string filesMetadataFileName = "FilesMetadata.dat";

        public ProjectMetadataManager([NotNull] ILoggingService loggingService) : base(loggingService)
        {
        }

        /// <summary>
        /// Every path here is derived from ProjectDirectory, and the list's order follows the
        /// statements below.
        /// </summary>
        protected override IList<FileMetadata> GetFileMetadatas()
        {
            var metadatas = new List<FileMetadata>
            {
                GetFileMetadata(HmiPathManager.Configurations.GetGlobalConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetLanguageConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetUserLevelConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetUserPermissionConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetPlanTaskConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetDataSampleConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetPlcControlConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.Configurations.GetAlertAndEventConfigFileName(ProjectDirectory)),
                GetFileMetadata(HmiPathManager.GetConnectionFileName(ProjectDirectory))
            };

            //国际化字典
            AddIfExists(metadatas, HmiPathManager.GetTextLibraryFileName(ProjectDirectory));

            //Audios
            AddIfExists(metadatas, HmiPathManager.Audio.GetAudioConfigFileName(ProjectDirectory));

            //AddressLabel
            AddIfExists(metadatas, HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(ProjectDirectory));

            //Windows
            metadatas.AddRange(HmiPathManager.Windows.GetWindowFileNames(ProjectDirectory).Select(GetFileMetadata));

            //Formulas
            metadatas.AddRange(HmiPathManager.Formula.GetFormulaConfigFileNames(ProjectDirectory).Select(GetFileMetadata));
            // The formula library file comes after the enumerated formula config files and goes
            // through AddIfExists, whereas those enumerated files are mapped straight through
            // GetFileMetadata.
            AddIfExists(metadatas, HmiPathManager.Formula.GetFormulaLibraryConfigFileName(ProjectDirectory));

            //Macros
            metadatas.AddRange(HmiPathManager.Macro.GetMacroFileNames(ProjectDirectory).Select(GetFileMetadata));

            //GraphLibrary
            metadatas.AddRange(HmiPathManager.GraphLibrary.GetGraphFileNames(ProjectDirectory).Select(GetFileMetadata));
            // The graph config file follows the enumerated graph files, using the same pattern as
            // the formulas.
            AddIfExists(metadatas, HmiPathManager.GraphLibrary.GetGraphConfigFileName(ProjectDirectory));

            //WatchAddressTable
            AddIfExists(metadatas, HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(ProjectDirectory));

            //DeviceTagLibTable
            AddIfExists(metadatas, HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(ProjectDirectory));

            //运行时变量
            AddDBFiles(metadatas, "VariableTagNodeInfo");

            //Email服务器配置
            AddIfExists(metadatas, HmiPathManager.Configurations.GetEmailConfigFileName(ProjectDirectory));

            //字型样式追踪地址
            AddIfExists(metadatas, HmiPathManager.GetFontStyleLibFileName(ProjectDirectory));

            //启动窗口
            AddIfExists(metadatas, HmiPathManager.Windows.GetStartupFileName(ProjectDirectory));

            //OperationRecord
            AddDBFile(metadatas, "OperationRecordComponent");
            // Operation records are tracked under two separate table names, each passed to
            // AddDBFile in its own call.
            AddDBFile(metadatas, "OperationRecordTextLib");

            //AlarmAndEvent
            AddDBFile(metadatas, "AlarmAndEventDetailInfo");

            //StringTable
            AddDBFile(metadatas, "StringTableInfo");
            AddDBFile(metadatas, "StringTableContent");

            //PaymentManage
            AddDBFile(metadatas, "PaymentManage");

            // Returns the accumulated list in insertion order, so the ten fixed configuration and
            // connection entries always come first.
            return metadatas;
        }

        protected override FileName GetMetadataFileName()
        {
            return GetFilesMetadataFileName(ProjectDirectory);
        }

        /// <summary>
        /// Static so that other managers can compute the path without an instance; a null directory
        /// throws ArgumentNullException instead of producing a path.
        /// </summary>
        public static FileName GetFilesMetadataFileName([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException(nameof(projectDirectory));
            }

            return PathProvider.MetadatasDirectory((string)projectDirectory).CombineFile(filesMetadataFileName);
        }
    }
}
