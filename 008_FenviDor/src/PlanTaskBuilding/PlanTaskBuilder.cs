/*
 * Converts the plan task entries from the configuration store into a PlanSeg. Any exception raised
 * during that conversion is replaced by a LocationFrames that points at the plan task
 * configuration tab.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Locating;
using LocationState;
using PlanSegmentConversion;
namespace PlanTaskBuilding
{
	internal class PlanTaskBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public PlanSeg Build([NotNull] IBuildContext buildContext)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			try
			{
				return PlanSegmentExtensions.ToPlanSegment(buildContext.Services.ConfigurationStore().PlanTaskConfig.PlanTaskInfos, buildContext);
			}
			catch (Exception)
			{
				// The original exception is not passed on; callers only receive the location of
				// the failure, which is the Configurations root and its PlanTask tab.
				LocationFrames location = new LocationFrames();
				location.TabItemLocationFrame = HmiConfigurationLocationTable.PlanTask;
				location.IdentityLocationFrame = RootLocationTable.Configurations;
				throw location;
			}
		}
	}
}
