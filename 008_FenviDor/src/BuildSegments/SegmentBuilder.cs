/*
 * Builds one communication segment for the HMI project. It turns each used local port, each
 * Internet PLC, each Ethernet service and, when the condition below holds, the keypad into a
 * communication parameter, and adds them to the segment's References in that order. It also
 * records each source's ID, followed by a semicolon, in a usage string that is passed on once all
 * parameters are built.
 */
using System;
using System.Text;
using App.Devices.Ethernet;
using BuildContexts;
using DeviceHosting;
using EthernetSegmentFactories;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Utility;
using KeyboardComSettings;
using PlcPortConfig;

namespace BuildSegments
{
	internal class SegmentBuilder
	{
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[Torvoto.Annotations.NotNullAttribute]
		public ComSeg Build([Torvoto.Annotations.NotNullAttribute] IBuildContext buildContext)
        {
            // The check runs first, so a null context fails before any service or model is read.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            ComSeg comSeg = new ComSeg();
            IDeviceModelService deviceModelService = buildContext.Services.HmiProjectService();
            HMIProjectModel hMIProjectModel = deviceModelService.Model;
            // IDs are appended in the same order as References: local ports with IDs 3 and 5 give
            // "3;5;", with a trailing separator.
            StringBuilder stringBuilder = new StringBuilder();

            foreach (PortModel port in hMIProjectModel.LocalConnectionInfo.UsedPorts)
            {
                stringBuilder.Append(port.PLCID).Append(";");
                ComPrm item = PortModelExtensions.BuildComParams(port, buildContext);
                comSeg.References.Add(item);
            }

            foreach (InternetPLCModel current in hMIProjectModel.EthernetConnectionInfo.InternetPLCInfos)
            {
                stringBuilder.Append(current.PLCID).Append(";");
                // Unlike local ports, Internet PLCs and Ethernet services get their port ID by
                // looking up their DeviceId through the device model service.
                comSeg.References.Add(ComPortMapper.GetComPrmEx(current, deviceModelService.GetPortId(current.DeviceId), buildContext));
            }

            foreach (EthernetServiceModel ethernetServiceModel in hMIProjectModel.ServiceInfo.EthernetServiceInfos)
            {
                stringBuilder.Append(ethernetServiceModel.PLCID).Append(";");
                comSeg.References.Add(ComPrmFactory.CreateComPrm(ethernetServiceModel, deviceModelService.GetPortId(ethernetServiceModel.DeviceId), buildContext));
            }

            // The keypad adds a parameter only when it is enabled and wired to a serial port;
            // any other port type contributes nothing here.
            if (hMIProjectModel.KeyboardInfo.IsUseKeyBoard && hMIProjectModel.KeyboardInfo.PortType == FenviDor.Hmi.Device.KeyboardPortType.Serial)
            {
                stringBuilder.Append(hMIProjectModel.KeyboardInfo.KeyboardID).Append(";");
                comSeg.References.Add(KeyboardComMapper.BuildComParam(hMIProjectModel.KeyboardInfo, buildContext));
            }

            string usageInfo = stringBuilder.ToString();
            // With no sources at all, the string is empty and no usage update is made.
            if (!string.IsNullOrEmpty(usageInfo))
            {
                UsageInfoHelper.UpdateUsageInfo(usageInfo);
            }
            return comSeg;
        }
	}
}
