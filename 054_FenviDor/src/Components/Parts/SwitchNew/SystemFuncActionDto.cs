/*
 * Carries the options of a system-function key: which system function, an import or export
 * direction, storage locations, a group range and a file name.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// 系统功能控制
    /// </summary>
    [DataContract(Name = "SystemFunc", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SystemFuncActionDto
    {
        [DataMember(Name = "SwitchFKeySystemType", EmitDefaultValue = false)]
        public SwitchFKeySystemTypeDto SwitchFKeySystemType { get; set; }

        [DataMember(Name = "ImportExportType", EmitDefaultValue = false)]
        public SwitchImportExportTypeDto ImportExportType { get; set; }

        [DataMember(Name = "ExtendedMemoryPath", EmitDefaultValue = false)]
        public SwitchExtendedMemoryTypeDto ExtendedMemoryPath { get; set; }

        [DataMember(Name = "GroupBegin", EmitDefaultValue = false)]
        public int GroupBegin { get; set; }

        [DataMember(Name = "GroupEnd", EmitDefaultValue = false)]
        public int GroupEnd { get; set; }

        [DataMember(Name = "SpecifiedFilePath", EmitDefaultValue = false)]
        public SwitchSpecifiedFileTypeDto SpecifiedFilePath { get; set; }

        [DataMember(Name = "SpecifiedFileName", EmitDefaultValue = false)]
        public string SpecifiedFileName { get; set; }

        /// <summary>
        /// Selects touch calibration, project-to-HMI import, the USB1 location for both extended
        /// memory and the specified file, the group range 1 to 64 and the file name "PrScreen".
        /// GroupBegin and GroupEnd are plain ints; with EmitDefaultValue = false a value of 0 is
        /// not written and reads back as 0, so an explicit 0 and a missing value look the same.
        /// </summary>
        public static SystemFuncActionDto Default()
        {
            return new SystemFuncActionDto
            {
                ExtendedMemoryPath = SwitchExtendedMemoryTypeDto.USB1,
                GroupEnd = 64,
                GroupBegin = 1,
                ImportExportType = SwitchImportExportTypeDto.ProjectToHMI,
                SwitchFKeySystemType = SwitchFKeySystemTypeDto.TouchCalibrationIsEnabled,
                SpecifiedFilePath = SwitchSpecifiedFileTypeDto.USB1,
                SpecifiedFileName = "PrScreen"
            };
        }
    }
}
