/*
 * Converts an extended-property model into a PreUse record: the trial limit type picks the end
 * value and reminder, flag bits mark hour-based limits and offline authorization, and three
 * operation groups are built for the remind, deferred and authorized actions.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;

namespace ExtendedPropertyBridge
{
	internal static class ExtendedPropertyMapper
	{
		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PreUse ToPreUse(this object model, object vm, object registry, object flags, object operationType, object path, object culture)
		{
			// The model must be an ExtendedPropertyModel, or this cast throws
			// InvalidCastException.
			var m = (ExtendedPropertyModel)model;
			var p = new PreUse();
			var t = m.TrialLimit;
			// With any other limit type, EndUse, RemindTime and bit 1 keep whatever the new PreUse
			// holds.
			if (t == ExtendedPropertyTrialLimitType.Date)
			{
				p.EndUse = VariableFactories.RegisterAddressBuilder.Build(m.TrialDeadline, vm, flags, operationType, path, culture);
				p.RemindTime = Convert.ToUInt32(m.RemindDate);
			}
			else if (t == ExtendedPropertyTrialLimitType.Hours)
			{
				p.Flag |= 1u;
				p.EndUse = VariableFactories.RegisterAddressBuilder.Build(m.TrialHours, vm, flags, operationType, path, culture);
				p.RemindTime = Convert.ToUInt32(m.RemindHours);
			}

			var w = m.AuthorizedWay;
			if (w == ExtendedPropertyAuthorizedType.Offline)
			{
				p.Flag |= 16u;
			}

			// Any way other than Online stores 0 as the ID.
			p.ID = (w == ExtendedPropertyAuthorizedType.Online) ? Convert.ToUInt32(m.ProductID) : 0u;
			// Slot order is fixed: 0 remind, 1 deferred, 2 authorized.
			p.Acts[0] = OperGroups.OperGroupBuilder.BuildOperGroups(m.RemindAction, vm, (WindowLib.WindowBuildRegistry)registry, flags, operationType, path, culture);
			p.Acts[1] = OperGroups.OperGroupBuilder.BuildOperGroups(m.DeferredAction, vm, (WindowLib.WindowBuildRegistry)registry, flags, operationType, path, culture);
			p.Acts[2] = OperGroups.OperGroupBuilder.BuildOperGroups(m.AuthorizedAction, vm, (WindowLib.WindowBuildRegistry)registry, flags, operationType, path, culture);

			return p;
		}

		#endregion
	}
}
