/*
 * Builds the project-info DTO for export. It copies the id and name from the converter's target
 * configuration and fills the local connection settings from the source HMI's network info. The
 * output file name is derived from the converter's output directory.
 */
using FenviDor.HMIWizard;
using FenviDor.Hmi;
using Hmi.DtoExport;
using Fd2000Conversion;

namespace HmiProjectMapping
{
    internal class HmiProjectInfoMapper : DtoExporter<HMIProjectInfoDto>
    {
        protected override HMIProjectInfoDto CreateDto(HmiProjectConverter converter)
        {
            var dto = HMIProjectInfoDto.Default();
            var configuration = converter.TargetConfiguration;
            dto.ID = configuration.Id;
            dto.Name = configuration.Name;
            // Writes into the existing LocalConnectionInfo object in place, so Default() must
            // supply a non-null one.
            TransformFromHmiConnectionFile(dto.LocalConnectionInfo, converter);
            return dto;
        }

        protected override string GetFileName(HmiProjectConverter converter)
        {
            return HmiPathManager.GetConnectionFileName(converter.OutputDirectory);
        }

        private static void TransformFromHmiConnectionFile(LocalConnectionInfoDto dto, HmiProjectConverter converter)
        {
            var data = converter.SourceHmi.Info;
            dto.IPObtainWay = IPObtainWayDto.Static;
            dto.IPType = IPValueTypeDto.Fixed;
            dto.SubnetMaskType = IPValueTypeDto.Fixed;
            // If Info or NetInfo is missing, the address strings become empty and Port becomes
            // int.MinValue.
            dto.IP = data != null && data.NetInfo != null ? data.NetInfo.Ip : string.Empty;
            dto.SubnetMask = data != null && data.NetInfo != null ? data.NetInfo.SubNetMask : string.Empty;
            dto.GateWay = data != null && data.NetInfo != null ? data.NetInfo.Gateway : string.Empty;
            dto.Port = data != null && data.NetInfo != null ? data.NetInfo.Port : int.MinValue;
            dto.DNS1 = "0.0.0.0";
            dto.DNS2 = "0.0.0.0";
        }
    }
}
