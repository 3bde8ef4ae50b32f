/*
 * Builds the remote-parameter segment from the project's Ethernet connection info. It first
 * reports a build message and places a default loopback entry at index 0. It then appends one
 * entry per Ethernet HMI followed by one per Ethernet PLC, all numbered consecutively. HMI and PLC
 * entries come from separate factories that receive the same six services from the build context.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Encoding.Conversion;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using HmiRemotePrmMapping;
using PlcRemotePrmMapping;
namespace RemoteBuilding
{
	internal class RemoteBuilder
	{
		private readonly IStringParser stringParser;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RemoteBuilder([NotNull] IStringParser stringParser)
		{
			if (stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}
			this.stringParser = stringParser;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public RemoteSeg Build([NotNull] IBuildContext buildContext)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// Both the message template and the communication name are resource keys resolved by
			// the string parser, and the name fills the template's {0} placeholder.
			buildContext.ReportMessage(string.Format(this.stringParser.Parse("${res:Build_BuildingMessage}"), this.stringParser.Parse("${res:FenviDor.Project.CommunicationName}")));
			HMIProjectModel hMIProjectModel = buildContext.Services.HmiProjectService().Model;
			ushort index = 0;
			RemoteSeg remoteSeg = new RemoteSeg
			{
				_rmts = new RemotePrmLibFrm()
			};
			remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(index, CreateDefaultPrm()));
			foreach (EthernetHMIModel hmiModel in hMIProjectModel.EthernetConnectionInfo.EthernetHMIInfos)
			{
				// Incrementing before each add keeps index 0 for the default entry. For example,
				// with two HMIs and one PLC the indices are 0, then 1 and 2 for the HMIs, then 3
				// for the PLC. The ushort cast wraps to 0 after 65535.
				index = (ushort)(index + 1);
				remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(index, HmiRemotePrmFactory.CreateRemotePRM(hmiModel, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache())));
			}
			foreach (EthernetPLCModel plcModel in hMIProjectModel.EthernetConnectionInfo.EthernetPLCInfos)
			{
				index = (ushort)(index + 1);
				remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(index, PlcRemotePrmFactory.CreateRemotePRM(plcModel, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache())));
			}
			return remoteSeg;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static RemotePrm CreateDefaultPrm()
		{
			return new RemotePrm
			{
				Ip = VarFactory.UIntToVar(UsefulExtension.GetIpValue("127.0.0.1")),
				Port = VarFactory.UShortToVar(Convert.ToUInt16(3000))
			};
		}
	}
}
