/*
 * Converts a PLC trigger condition model into a CondTrig for the build. It holds a flag word for
 * the trigger kind and options, plus either a compiled address variable or a compiled condition
 * logic table. Indifferent is first resolved to a bit or word trigger from the address type. Bit
 * and word triggers compile the address through the build context's services, while condition
 * triggers compile their controls instead.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using System;

namespace PlcTriggerConditions
{
	internal static class TriggerConditionBuilder
	{
		/// <summary>
		/// The condition is always cast to PLCTriggerConditionModel, so it must be one. The address
		/// is cast to AddressModel only when the kind is Indifferent.
		/// </summary>
		public static CondTrig ToCondTrig(this object condition, object address, object buildContext)
		{
			if (address == null) throw new ArgumentNullException("address");

			if (buildContext == null) throw new ArgumentNullException("buildContext");

			var condTrig = new CondTrig();

			// Bits 1 and 2 hold the kind (0 is bit, 1 is word, 2 is condition), 16 and 32 hold the
			// edge mode, and 128 holds auto reset. For example, a bit trigger with OnOff and auto
			// reset gives 16|32|128 = 176.
			var flag = (uint)0;
			var kind = ((PLCTriggerConditionModel)condition).Condition;
			// The default Indifferent triggers on the address the dialog sets for it: a word value
			// (backlight, macro, sound), or a bit status on the print screen's bit address.
			if (kind == PLCTriggerConditionType.Indifferent)
				kind = ((AddressModel)address).AddressType == AddressType.Bit ? PLCTriggerConditionType.BitStatus : PLCTriggerConditionType.WordValue;
			// A kind not matched here leaves the flag at zero and sets neither _x nor _logic.
			switch (kind)
			{
				case PLCTriggerConditionType.BitStatus:
					flag |= 0;
					flag = ApplyTriggerModeFlags((PLCTriggerConditionModel)condition, flag);
					if (((PLCTriggerConditionModel)condition).IsAutoReset)
						flag |= 128;
					condTrig._x = CreateVariable(address, buildContext);
					break;
				case PLCTriggerConditionType.WordValue:
					flag |= 1;
					condTrig._x = CreateVariable(address, buildContext);
					break;
				// Condition triggers ignore the address and compile ConditionControls into _logic.
				case PLCTriggerConditionType.Condition:
					flag |= 2;
					var services = GetServices(buildContext);
					condTrig._logic = ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTab(((PLCTriggerConditionModel)condition).ConditionControls, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
					break;
			}

			condTrig._flag = flag;
			return condTrig;
		}

		/// <summary>
		/// OnOff sets both edge bits, and any other mode leaves the flag unchanged.
		/// </summary>
		private static uint ApplyTriggerModeFlags(PLCTriggerConditionModel condition, uint flag)
		{
			switch (condition.TriggerMode)
			{
				case TriggerMode.OnToOff:
					flag |= 16;
					break;
				case TriggerMode.OffToOn:
					flag |= 32;
					break;
				case TriggerMode.OnOff:
					flag |= 32;
					flag |= 16;
					break;
			}
			return flag;
		}

		/// <summary>
		/// Throws InvalidCastException if the build context is not an IBuildContext.
		/// </summary>
		private static HmiServiceContainer GetServices(object buildContext)
		{
			return ((IBuildContext)buildContext).Services;
		}

		private static Var CreateVariable(object address, object buildContext)
		{
			var services = GetServices(buildContext);
			return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
		}
	}
}
