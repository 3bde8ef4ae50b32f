/*
 * Builds the communication segment for an HMI project from the model held by the build context's
 * HMI project builder. It walks the local ports, the ethernet PLC connections, the ethernet
 * services and, when used, a local USB keyboard. For each one it creates a communication parameter
 * object through a helper and adds it to the segment's References. At the same time it collects
 * each ID into a semicolon-separated string, which is then passed to UsageInfoHelper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using App.Build.Comms;
using BuildContexts;
using DeviceHosting;
using EthernetPlcCommands;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Utility;
using Rules2;
using SerialPortConfiguration;
using ServiceComParams;

namespace FenviDor.HMI.Build.BuildPlugin
{
    /// <summary>
    /// 创建通讯段<see cref="ComSeg"/>
    /// </summary>
    class ProjectSegmentBuilder
    {
        [NotNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComSeg Build([NotNull] BuildContext buildContext)
        {
            // A null context is rejected before any casts or model access.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            ComSeg ret = new ComSeg();
            // The services must be a StudioServiceContainer whose HMI project builder is also an
            // IModelHolder, or these casts throw; the holder supplies both the model and
            // device-to-port lookups.
            IModelHolder holder = (IModelHolder)((StudioServiceContainer)buildContext.Services).GetHmiProjectBuilder();
            HMIProjectModel model = (HMIProjectModel)holder.Model;
            StringBuilder sb = new StringBuilder();

            // References are filled in a fixed order: local ports, then ethernet PLCs, then
            // ethernet services, then the keyboard.
            IEnumerator<PortModel> local = ((LocalConnectionModel)model.LocalConnectionInfo).UsedPorts.GetEnumerator();
            try
            {
                while (local.MoveNext())
                {
                    PortModel port = local.Current;
                    // Every ID is followed by a semicolon, so IDs 1 and 3 give "1;3;" with the
                    // trailing separator kept.
                    sb.Append(port.PLCID);
                    sb.Append(";");
                    ComPrm pa = (ComPrm)PortConfigMapper.CreateComParams(port, buildContext);
                    ret.References.Add(pa);
                }
            }
            finally
            {
                // The finally block disposes the enumerator even if building a parameter throws
                // partway through the loop.
                if (local != null)
                {
                    local.Dispose();
                }
            }

            IEnumerator<InternetPLCModel> remoteConnection = ((EthernetConnectionModel)model.EthernetConnectionInfo).InternetPLCInfos.GetEnumerator();
            try
            {
                while (remoteConnection.MoveNext())
                {
                    InternetPLCModel internetPLCModel = remoteConnection.Current;
                    sb.Append(internetPLCModel.PLCID);
                    sb.Append(";");
                    // Unlike local ports, ethernet PLCs need their port ID resolved from the
                    // holder by device ID.
                    ComPrm comPrm = (ComPrm)EthernetPlcComPrmBuilder.BuildComPrm(internetPLCModel, holder.GetPortId(internetPLCModel.DeviceId), buildContext);
                    ret.References.Add(comPrm);
                }
            }
            finally
            {
                remoteConnection.Dispose();
            }

            IEnumerator<EthernetServiceModel> ethernetService = ((ServiceModel)model.ServiceInfo).EthernetServiceInfos.GetEnumerator();
            try
            {
                while (ethernetService.MoveNext())
                {
                    EthernetServiceModel service = ethernetService.Current;
                    sb.Append(service.PLCID);
                    sb.Append(";");
                    ret.References.Add((ComPrm)ServiceComParamBuilder.BuildComPrm(service, holder.GetPortId(service.DeviceId), buildContext));
                }
            }
            finally
            {
                ethernetService.Dispose();
            }

            // The keyboard contributes only when it is in use and attached by local USB; other
            // port types add nothing.
            if (model.KeyboardInfo.IsUseKeyBoard)
            {
                if (model.KeyboardInfo.PortType == KeyboardPortType.LocalUsbInfo)
                {
                    //带USB口的本地键盘
                    sb.Append(model.KeyboardInfo.KeyboardID);
                    sb.Append(";");
                    ret.References.Add(ComPrmBuilder.ToComPrm(model.KeyboardInfo, buildContext));
                }
            }

            // When no ports, PLCs, services or keyboard were found, the string is empty and the
            // usage update is skipped.
            if (!string.IsNullOrEmpty(sb.ToString()))
            {
                UsageInfoHelper.UpdateUsageInfo(sb.ToString());
            }
            // The returned segment is never null, though its References can be empty.
            return ret;
        }
    }
}
