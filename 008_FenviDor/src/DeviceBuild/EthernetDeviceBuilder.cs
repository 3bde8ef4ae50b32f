namespace DeviceBuild
{
	using System;
	using System.Runtime.CompilerServices;
	using CFecr0U0r6Bj9rQuvQo;
	using Torvoto.Annotations;
	using Torvoto.Services;
	using FenviDor.Build.Common;
	using FenviDor.Hmi.Models.Device;
	using FenviDor.Hmi.Models.Device.EthernetConnect;
	using DNsN0Z6CoYYxxZpoHED;
	using eELiZ6oHYryGmXrlQg;
	using fF6svlUaP2Soe7JNo9b;
	using GChwGrcUY8vmor8lCb;
	using HoMGlEjq98dgC4Oqp4w;
	using Km4CYt611s0Qfu0Cqa9;
	using r09we4jXo2OWgDEOCWD;
	using Serialization.Records;
	using sSgxvcNrpPbm6ihE5w9;
	using YED5XZ7xeotkxJIEdY;

	/// <summary>
	/// Assembles the communication build result: station 0 holds a default local connection,
	/// followed by one section per HMI entry and then one per PLC entry, each numbered
	/// consecutively.
	/// </summary>
	internal class EthernetDeviceBuilder
	{
		private readonly IStringParser _stringParser;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EthernetDeviceBuilder(
			[NotNull] IStringParser stringParser)
		{
			if (stringParser == null) throw new ArgumentNullException("stringParser");

			_stringParser = stringParser;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public BuildResult Build([NotNull] BuildContext buildContext)
		{
			if (buildContext == null) throw new ArgumentNullException("buildContext");

			// Sends the context a message made by formatting the parsed build-message resource
			// with the parsed communication-name resource.
			buildContext.TWP9Ty6h8X(
				string.Format((string)_stringParser.Parse("${res:Build_BuildingMessage}"), (string)_stringParser.Parse("${res:FenviDor.Project.CommunicationName}")));

			var services = (ServiceContainer)buildContext.Services;
			// The project model is read through the model holder in the service container; a type
			// mismatch in either cast throws InvalidCastException.
			var hMIProjectModel = (HMIProjectModel)((ModelHolder)services.eOFRmme7yV).Model;

			// Station 0 is reserved for the default connection. For example, with two HMIs and one
			// PLC, the stations are 0 (default), 1 and 2 (HMIs) and 3 (PLC).
			ushort intStartStation = 0;

			var res = new BuildResult
				{
					cGca6W9UAM = new ResultCollection(),
				};

			((EntryCollection<RecordSection>)res.cGca6W9UAM).hsuEAjj1aj().Add(new IndexedCell<RecordSection>(
				intStartStation,
				CreateDefaultConnection()));

			// The counter is incremented before each add, so the first HMI gets station 1.
			foreach (var item in ((EthernetConnectionModel)hMIProjectModel.EthernetConnectionInfo).EthernetHMIInfos)
			{
				intStartStation++;
				((EntryCollection<RecordSection>)res.cGca6W9UAM).hsuEAjj1aj().Add(new IndexedCell<RecordSection>(
					intStartStation,
					HmiEntryFactory.GuMOOniH4Q(
						item, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD)));
			}

			// PLC numbering continues from the last HMI station instead of restarting.
			foreach (var item in ((EthernetConnectionModel)hMIProjectModel.EthernetConnectionInfo).EthernetPLCInfos)
			{
				intStartStation++;
				((EntryCollection<RecordSection>)res.cGca6W9UAM).hsuEAjj1aj().Add(new IndexedCell<RecordSection>(
					intStartStation,
					PlcEntryFactory.kUfOkvX3yT(
						item, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD)));
			}

			return res;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static RecordSection CreateDefaultConnection()
		{
			var res = new RecordSection();
			res.JqX3PF7C5r(AddressFactory.JfIK6WLGBt("127.0.0.1".GetIpValue()));
			res.eOE3erESin(AddressFactory.jYefzp5Lo4(Convert.ToUInt16(3000)));

			return res;
		}
	}
}
namespace SegmentBuilding2
{
	using System;
	using System.Runtime.CompilerServices;
	using SegmentBuilders;
	using ChecksummedSections;

	internal abstract class SegmentBuilder : SegmentBuilderBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Build(ChecksummedSection startSeg)
		{
			base.Build(startSeg);
			// The content check runs only after the base build has already processed the section,
			// and the exception reports the name "startSeg._segTab".
			if (startSeg.Content == null) throw new ArgumentNullException("startSeg._segTab");
		}
	}
}
