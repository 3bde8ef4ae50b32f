/*
 * Converts SwitchCursorDirection to SwitchCursorDirectionDto and back for eight directions: four
 * Move steps, BOL, EOL, First and Last. Each method is a single switch that returns the member
 * with the same name from the other enum, so the two enums' numeric values never enter the result.
 * The methods are independent and inverse for these eight members, e.g. EOL becomes
 * SwitchCursorDirectionDto.EOL and returns to SwitchCursorDirection.EOL.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
	static public class SwitchCursorDirectionExtension
	{
		static public FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto ToDto(this SwitchCursorDirection switchCursorDirection)
		{
			switch (switchCursorDirection)
			{
			case SwitchCursorDirection.MoveUp:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveUp;
			case SwitchCursorDirection.MoveDown:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveDown;
			case SwitchCursorDirection.MoveLeft:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveLeft;
			case SwitchCursorDirection.MoveRight:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveRight;
			// BOL and EOL are passed through under those exact names; the conversion gives them no
			// meaning beyond the name match.
			case SwitchCursorDirection.BOL:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.BOL;
			case SwitchCursorDirection.EOL:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.EOL;
			case SwitchCursorDirection.First:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.First;
			case SwitchCursorDirection.Last:
				return FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.Last;
			}
			// Values missing from the eight cases stop here with InvalidCastException instead of
			// being mapped to some other direction.
			throw new System.InvalidCastException("unknown type:" + switchCursorDirection.GetType()?.ToString() + "." + switchCursorDirection.ToString());
		}
		static public SwitchCursorDirection FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto switchCursorDirectionDto)
		{
			switch (switchCursorDirectionDto)
			{
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveUp:
				return SwitchCursorDirection.MoveUp;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveDown:
				return SwitchCursorDirection.MoveDown;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveLeft:
				return SwitchCursorDirection.MoveLeft;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.MoveRight:
				return SwitchCursorDirection.MoveRight;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.BOL:
				return SwitchCursorDirection.BOL;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.EOL:
				return SwitchCursorDirection.EOL;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.First:
				return SwitchCursorDirection.First;
			case FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionDto.Last:
				return SwitchCursorDirection.Last;
			}
			// A Dto direction outside the eight cases throws here the same way, with the Dto type
			// named in the message.
			throw new System.InvalidCastException("unknown type:" + switchCursorDirectionDto.GetType()?.ToString() + "." + switchCursorDirectionDto.ToString());
		}
	}
}
