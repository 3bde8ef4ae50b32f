namespace EthernetConfigBuilding
{
	using Torvoto.Annotations;
	using FenviDor.Build.Common;
	using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
	using EthernetPLCModel = FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC.EthernetPLCModel;
	using HMIProjectModel = FenviDor.Hmi.Models.Device.HMIProjectModel;
	using Serialization.Nodes;
	using System;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// The communication setting build.
	/// </summary>
	internal class ConnectionConfigBuilder
	{
		/// <summary>
		/// The string parser.
		/// </summary>
		private readonly Torvoto.Services.IStringParser stringParser;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionConfigBuilder"/> class. 
		/// </summary>
		/// <param name="stringParser">
		/// The string parser.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// stringParser cannot be null
		/// </exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConnectionConfigBuilder([NotNull] Torvoto.Services.IStringParser stringParser)
		{
			// Rejecting null here makes a missing parser fail when the builder is created rather
			// than on the first Build call.
			if (stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}

			this.stringParser = stringParser;
		}

		/// <summary>
		/// The execute.
		/// </summary>
		/// <param name="buildContext">
		/// The build context.
		/// </param>
		/// <returns>
		/// The build result.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// buildContext cannot be null
		/// </exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public tAYwOg5qlYVmI5Q15tW.BuildResult Build([NotNull] iHXbPQ1UWtUfeYq465.ServiceHost buildContext)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}

			// Progress is reported before any entry is built. The message is a resource format
			// string filled with the resolved communication name.
			buildContext.X7gHfho4A1(string.Format(this.stringParser.Parse("${res:Build_BuildingMessage}"), this.stringParser.Parse("${res:FenviDor.Project.CommunicationName}")));
			// This cast requires the project model to be an HMIProjectModel; any other model type
			// throws InvalidCastException.
			HMIProjectModel hMIProjectModel = (HMIProjectModel)buildContext.Services.Aw6UFXn5rc.Model;
			// Index 0 always holds the local default entry. Panels and controllers are numbered
			// consecutively after it. For example, 2 panels and 3 controllers produce 0, then 1–2
			// for the panels, then 3–5 for the controllers.
			ushort queueIndex = 0;
			tAYwOg5qlYVmI5Q15tW.BuildResult buildResult = new tAYwOg5qlYVmI5Q15tW.BuildResult { wbsC3Qmno1 = new UltHDD5eri0o4ULyT1C.nPgW6j5sCW970qBKXyG() };
			// The default entry is added first so that it takes index 0 before any loop increments
			// the counter.
			AddNode(buildResult, queueIndex, CreateDefaultNode());

			// Panels are enumerated before controllers, so changing the loop order renumbers every
			// entry. Empty lists add nothing and leave only the default entry.
			foreach (EthernetHMIModel ethernetHmi in hMIProjectModel.EthernetConnectionInfo.EthernetHMIInfos)
			{
				// The counter is incremented before each add, so the first panel gets 1 rather
				// than reusing 0.
				queueIndex++;
				AddNode(buildResult, queueIndex, EthernetHmiAddress.EthernetHmiAddressMapper.okq6z1Ppci(ethernetHmi, buildContext.Services.YunUSBT4L6, buildContext.Services.Aw6UFXn5rc, buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi));
			}

			foreach (EthernetPLCModel ethernetPlc in hMIProjectModel.EthernetConnectionInfo.EthernetPLCInfos)
			{
				queueIndex++;
				AddNode(buildResult, queueIndex, jcaAYvu1SM7CWGXkWRQ.y2GENZuElb8HkJ4Y3Gi.u63pb33dBm(ethernetPlc, buildContext.Services.YunUSBT4L6, buildContext.Services.Aw6UFXn5rc, buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi));
			}

			return buildResult;
		}

		/// <summary>
		/// Adds a node with its index to the result.
		/// </summary>
		/// <param name="buildResult">
		/// The build result.
		/// </param>
		/// <param name="index">
		/// The index.
		/// </param>
		/// <param name="node">
		/// The node.
		/// </param>
		private static void AddNode(tAYwOg5qlYVmI5Q15tW.BuildResult buildResult, ushort index, NodeRecord node)
		{
			((EDRwSsCqk93F9ulMYDJ.ConnectionList<NodeRecord>)buildResult.wbsC3Qmno1).VcELHdf4GO().Add(new BKpo3GHH4k0E9nKCJ5s.TagItem<NodeRecord>(index, node));
		}

		/// <summary>
		/// The get default base queue.
		/// </summary>
		/// <returns>
		/// The default node.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static NodeRecord CreateDefaultNode()
		{
			NodeRecord node = new NodeRecord();
			node.SetLeftChild(nkJowqPpgGAcnegrSa.SubDirectoryResolver.ntqMHAbXuJ(UsefulExtension.GetIpValue("127.0.0.1")));
			node.SetRightChild(nkJowqPpgGAcnegrSa.SubDirectoryResolver.cqPMDryoRT(System.Convert.ToUInt16(3000)));
			return node;
		}
	}
}
