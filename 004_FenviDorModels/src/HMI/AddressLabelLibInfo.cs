/*
 * Holds the address-label library, made up of a child collection of labels and the import and
 * export file type. It is stored in a file under a relative path. Fetch reads the file into a DTO
 * and copies it into the properties. Save builds a new version 1 DTO, writes it, logs the timing,
 * and queues an address-label build.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.Models.HMI {
    /// <summary>
    /// 地址标签库信息
    /// </summary>
    [Serializable]
    public class AddressLabelLibInfo : XmlFileModelBase<AddressLabelLibInfo> {
        /// <summary>
        /// Relative path of the library file; the caller supplies the base location to Fetch and
        /// SaveFile.
        /// </summary>
        public const string RelativeFileName = @"Global\AddressLabelLibInfo.cfg";
        private AddressLabelLibInfo() {
        }

        /// <summary>
        /// Registered as a child so the collection takes part in the parent's state tracking.
        /// </summary>
        public static readonly PropertyInfo<AddressLabelCollection> AddressLabelsProperty = RegisterProperty<AddressLabelCollection>(c => c.AddressLabels, RelationshipTypes.Child);

        public AddressLabelCollection AddressLabels {
            get { return GetProperty(AddressLabelsProperty); }
            private set { SetProperty(AddressLabelsProperty, value); }
        }

        /// <summary>
        /// 用于存储导入导出的文件类型
        /// </summary>
        public static readonly PropertyInfo<Hmi.AddressLabel.ImportExportType>
            ImportExportTypeProperty = RegisterProperty<Hmi.AddressLabel.ImportExportType>(c => c.ImportExportType);


        public Hmi.AddressLabel.ImportExportType ImportExportType {
            get { return GetProperty(ImportExportTypeProperty); }
            set { SetProperty(ImportExportTypeProperty, value); }
        }


        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                AddressLabels = AddressLabelCollection.CreateAsChild();
                ImportExportType = Hmi.AddressLabel.ImportExportType.Csv;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 从Dto解析数据
        /// </summary>
        private void LoadFromDto(AddressLabelLibInfoDto addressLabelLibInfoDto) {
            if (addressLabelLibInfoDto == null) {
                throw new ArgumentNullException("addressLabelLibInfoDto");
            }
            // Files older than version 1 get Csv as their import and export type, whatever they
            // stored.
            if(addressLabelLibInfoDto.Version < 1) {
                // 将导出类型 改为 Csv
                addressLabelLibInfoDto.ImportExportType = ImportExportTypeDto.Csv;
            }
            using (BypassPropertyChecks) {
                if (addressLabelLibInfoDto.AddressLabels != null) {
                    // When the DTO has no labels, AddressLabels is left unchanged.
                    AddressLabels = AddressLabelCollection.FetchAsChild(addressLabelLibInfoDto.AddressLabels);
                }
                ImportExportType = addressLabelLibInfoDto.ImportExportType.FromDto();
            }
        }

        [System.Reflection.Obfuscation]
        protected override void Child_Fetch(string fileName) {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<AddressLabelLibInfoDto>(fileName));

        }

        protected override void Save(string fileName) {
            // The file is written before the build item is queued, so the queued build sees the
            // saved labels.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
            PerfLog.AddPerfLog("Save AddressLabelLibInfo", LogType.PerfLog);
            // 添加到编译队列
            BuildQueueService.AddBuildItem(BuildItemType.AddressLabelConfig);
        }

        private AddressLabelLibInfoDto SaveTo() {
            AddressLabelLibInfoDto addressLabelLibInfoDto = new AddressLabelLibInfoDto();

            if (AddressLabels != null) {
                // The DTO is new, so its list is always null here. The list is created with the
                // label count as capacity before the collection writes into it.
                if (addressLabelLibInfoDto.AddressLabels == null) {
                    addressLabelLibInfoDto.AddressLabels = new System.Collections.Generic.List<AddressLabelInfoDto>(AddressLabels.Count);
                }
                AddressLabels.Save(addressLabelLibInfoDto.AddressLabels);
            }
            addressLabelLibInfoDto.ImportExportType = ImportExportType.ToDto();
            // Writing version 1 makes later loads keep the stored import and export type.
            addressLabelLibInfoDto.Version = 1;
            return addressLabelLibInfoDto;
        }

        /// <summary>
        /// Public entry that saves straight to the given file through the protected Save.
        /// </summary>
        public void SaveFile(string fileName) {
            Save(fileName);
        }
    }
}
