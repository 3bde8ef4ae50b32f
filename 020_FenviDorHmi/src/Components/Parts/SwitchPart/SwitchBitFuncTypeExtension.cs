/*
 * Converts SwitchBitFuncType to SwitchBitFuncTypeDto and back through two mirrored switches over
 * the same seven names: On, Off, Switch, Reset, OnPulse, OffPulse and Const. Neither method keeps
 * state or depends on the other, and a listed member converted there and back comes out unchanged,
 * e.g. OnPulse to SwitchBitFuncTypeDto.OnPulse and back to SwitchBitFuncType.OnPulse.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
	static public class SwitchBitFuncTypeExtension
	{
		/// <summary>
		/// Every operation maps by name; an unmapped value throws InvalidCastException rather
		/// than becoming On or Off.
		/// </summary>
		static public FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto ToDto(this SwitchBitFuncType switchBitFuncType)
		{
			// Matching is by member name, so the Dto enum may assign different numbers to these
			// seven operations without changing the result.
			switch (switchBitFuncType)
			{
			case SwitchBitFuncType.On:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.On;
			case SwitchBitFuncType.Off:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Off;
			case SwitchBitFuncType.Switch:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Switch;
			case SwitchBitFuncType.Reset:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Reset;
			case SwitchBitFuncType.OnPulse:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.OnPulse;
			case SwitchBitFuncType.OffPulse:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.OffPulse;
			case SwitchBitFuncType.Const:
				return FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Const;
			}
			// The message is "unknown type:" followed by the enum's runtime type name, a dot and
			// the value's text, which tells this enum apart from the other converters that throw
			// the same way.
			throw new System.InvalidCastException("unknown type:" + switchBitFuncType.GetType()?.ToString() + "." + switchBitFuncType.ToString());
		}
		/// <summary>
		/// Stored values outside the known operations fail to load with InvalidCastException.
		/// </summary>
		static public SwitchBitFuncType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto switchBitFuncTypeDto)
		{
			// Keeps the same seven cases as ToDto; adding an operation to only one of the switches
			// breaks conversion in one direction only.
			switch (switchBitFuncTypeDto)
			{
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.On:
				return SwitchBitFuncType.On;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Off:
				return SwitchBitFuncType.Off;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Switch:
				return SwitchBitFuncType.Switch;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Reset:
				return SwitchBitFuncType.Reset;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.OnPulse:
				return SwitchBitFuncType.OnPulse;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.OffPulse:
				return SwitchBitFuncType.OffPulse;
			case FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto.Const:
				return SwitchBitFuncType.Const;
			}
			throw new System.InvalidCastException("unknown type:" + switchBitFuncTypeDto.GetType()?.ToString() + "." + switchBitFuncTypeDto.ToString());
		}
	}
}
