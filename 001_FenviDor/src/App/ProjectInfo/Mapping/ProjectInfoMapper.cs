/*
 * Builds a project-info record from the processing context. It starts from the record's defaults,
 * copies the configuration's id and name, then fills the local connection from the HMI source's
 * network info. It also supplies the connection file name from the context's connection path.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.HMIWizard;
namespace App.ProjectInfo.Mapping
{
    internal class ProjectInfoMapper : XQFhlmCkqgNaxJUW5x.MapperBase<HMIProjectInfoDto>
    {
        protected override HMIProjectInfoDto Map(SqSPcXKW6osRsqL7RA.ProcessingContext context)
        {
            HMIProjectInfoDto projectInfo = HMIProjectInfoDto.Default();
            // The same configuration object is cast to two interfaces here and on the next line,
            // so it must implement both or the cast throws.
            projectInfo.ID = ((IHmiConfiguration)context.HmiConfiguration).Id;
            projectInfo.Name = ((IDeviceConfiguration)context.HmiConfiguration).Name;
            ApplyLocalConnection(projectInfo.LocalConnectionInfo, context);
            return projectInfo;
        }

        protected override string GetConnectionFileName(SqSPcXKW6osRsqL7RA.ProcessingContext context)
        {
            return HmiPathManager.GetConnectionFileName(context.ConnectionPath);
        }

        private static void ApplyLocalConnection(LocalConnectionInfoDto connection, SqSPcXKW6osRsqL7RA.ProcessingContext context)
        {
            // The source must be an Hmi whose Info is an HmiInfo or null, otherwise these casts
            // throw; a null Info or NetInfo is handled below.
            HmiInfo info = (HmiInfo)((Hmi)context.HmiSource).Info;
            connection.IPObtainWay = IPObtainWayDto.Static;
            connection.IPType = IPValueTypeDto.IPv4;
            connection.SubnetMaskType = IPValueTypeDto.IPv4;
            connection.IP = info != null && info.NetInfo != null ? info.NetInfo.Ip : string.Empty;
            connection.SubnetMask = info != null && info.NetInfo != null ? info.NetInfo.SubNetMask : string.Empty;
            connection.GateWay = info != null && info.NetInfo != null ? info.NetInfo.Gateway : string.Empty;
            // With no network info the address fields become empty strings, and the port becomes
            // int.MinValue rather than 0.
            connection.Port = info != null && info.NetInfo != null ? info.NetInfo.Port : int.MinValue;
            connection.DNS1 = "0.0.0.0";
            connection.DNS2 = "0.0.0.0";
        }
    }
}
