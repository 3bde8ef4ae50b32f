/*
 * Converts a BlinkType to the BlinkTypeDto member of the same name, and back, choosing each result
 * in a switch, so the two enums may number their members differently. The two methods share no
 * state and can be called in any order, and for None, Text and Picture each one undoes the other.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
	static public class BlinkTypeExtension
	{
		static public FenviDor.Components.Parts.SwitchPart.BlinkTypeDto ToDto(this BlinkType blinkType)
		{
			switch (blinkType)
			{
			case BlinkType.None:
				return FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.None;
			case BlinkType.Text:
				return FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.Text;
			case BlinkType.Picture:
				return FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.Picture;
			}
			// Only a value matching none of the three cases reaches this line; None is not used as
			// a fallback.
			throw new System.InvalidCastException("unknown type:" + blinkType.GetType()?.ToString() + "." + blinkType.ToString());
		}
		static public BlinkType FromDto(this FenviDor.Components.Parts.SwitchPart.BlinkTypeDto blinkTypeDto)
		{
			switch (blinkTypeDto)
			{
			case FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.None:
				return BlinkType.None;
			case FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.Text:
				return BlinkType.Text;
			case FenviDor.Components.Parts.SwitchPart.BlinkTypeDto.Picture:
				return BlinkType.Picture;
			}
			throw new System.InvalidCastException("unknown type:" + blinkTypeDto.GetType()?.ToString() + "." + blinkTypeDto.ToString());
		}
	}
}
