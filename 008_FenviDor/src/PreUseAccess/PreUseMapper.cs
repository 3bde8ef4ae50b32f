using System;
using ActionOperations;
using AddressCompiler;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using WindowLookups;

namespace PreUseAccess
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Maps a project's trial and licensing settings into the runtime usage-limit record. The
	/// untyped parameters are passed through unchanged to the register and action builders.
	/// </summary>
	internal static class PreUseMapper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PreUse BuildPreUse(this object extendedProperty, object p, object d, object r, object b, object o, object d2)
		{
			ExtendedPropertyModel model = (ExtendedPropertyModel)extendedProperty;
			PreUse result = new PreUse();
			ExtendedPropertyTrialLimitType trialLimit = model.TrialLimit;
			if (trialLimit == ExtendedPropertyTrialLimitType.DateLimit)
			{
				result.EndUse = RegisterCompiler.BuildAddressValue(model.TrialDeadline, p, r, b, o, d2);
				result.RemindTime = Convert.ToUInt32(model.RemindDate);
			}
			else if (trialLimit == ExtendedPropertyTrialLimitType.TimeLimit)
			{
				// Bit 0 marks the trial end as counted in hours rather than a date. Any other
				// limit type leaves EndUse and RemindTime unset.
				result.Flag |= 1u;
				result.EndUse = RegisterCompiler.BuildAddressValue(model.TrialHours, p, r, b, o, d2);
				result.RemindTime = Convert.ToUInt32(model.RemindHours);
			}
			ExtendedPropertyAuthorizedType authorizedWay = model.AuthorizedWay;
			if (authorizedWay == ExtendedPropertyAuthorizedType.Code)
			{
				// Bit 4 marks authorization by code (offline, as ExtendedPropertyMapper names it). It combines with bit 0, so Flag is 17 for
				// an hour-limited authorized trial.
				result.Flag |= 16u;
			}
			// ID is nonzero only for remote (online) authorization. Convert.ToUInt32 throws on a
			// negative or too-large value.
			result.ID = authorizedWay == ExtendedPropertyAuthorizedType.Remote ? Convert.ToUInt32(model.ProductID) : 0u;
			// Slots are fixed: 0 is reminder, 1 is deferral, 2 is authorization.
			result.Acts[0] = ActionOperGroupBuilder.BuildActionOperGroups(model.RemindAction, p, (IWindowLookup)d, r, b, o, d2);
			result.Acts[1] = ActionOperGroupBuilder.BuildActionOperGroups(model.DeferredAction, p, (IWindowLookup)d, r, b, o, d2);
			result.Acts[2] = ActionOperGroupBuilder.BuildActionOperGroups(model.AuthorizedAction, p, (IWindowLookup)d, r, b, o, d2);
			return result;
		}
	}
}
