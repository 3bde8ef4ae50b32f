/*
 * Maps the whole PLC control configuration from the configuration store to a PlcCtrSeg. Any
 * failure during mapping is rethrown as a LocationFrames that points at the PLC control tab under
 * Configurations.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Locating;
using LocationState;
using ParserServices;
namespace PlcControlBuilding
{
	internal class PlcControlBuilder2
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public PlcCtrSeg Build([NotNull] IBuildContext buildContext)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			try
			{
				return PlcControlMapper.ToPlcCtrSeg(buildContext.Services.ConfigurationStore().PlcControlConfig, buildContext);
			}
			catch (Exception)
			{
				// The caught exception is discarded, so the thrown location is the only
				// information about the failure that reaches the caller.
				LocationFrames location = new LocationFrames();
				location.TabItemLocationFrame = HmiConfigurationLocationTable.PLCControl;
				location.IdentityLocationFrame = RootLocationTable.Configurations;
				throw location;
			}
		}
	}
}
