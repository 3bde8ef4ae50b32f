/*
 * Translates save-target values between the logic enum and its DTO enum in both directions,
 * pairing members by name. The two switches mirror each other, so any of the fourteen listed
 * members converted one way and back comes out unchanged. A value outside those members, such as
 * an integer cast to the enum, raises InvalidCastException instead of being mapped. Adding a
 * member to either enum needs a matching case in both methods, or that member will throw.
 */
namespace FenviDor.Hmi.Components.Parts
{
	using System;
	using FenviDor.Components.Parts;

	/// <summary>
	/// Extension methods to convert from DTO to logic.
	/// </summary>
	public static class CSVSaveTargetTypeExtension
	{
		/// <summary>
		/// Convert from CSVSaveTargetType to Dto.
		/// </summary>
		/// <param name="cSVSaveTargetType">Instance of CSVSaveTargetType.</param>
		/// <returns>Instance of CSVSaveTargetTypeDto.</returns>
		public static CSVSaveTargetTypeDto ToDto(this CSVSaveTargetType cSVSaveTargetType)
		{
			// Cases match members by name and return the named member, so the mapping holds even
			// if the two enums order or number their members differently.
			switch (cSVSaveTargetType) {
				case CSVSaveTargetType.HMI:
					return CSVSaveTargetTypeDto.HMI;

				case CSVSaveTargetType.SD:
					return CSVSaveTargetTypeDto.SD;

				case CSVSaveTargetType.USB1:
					return CSVSaveTargetTypeDto.USB1;

				case CSVSaveTargetType.USB2:
					return CSVSaveTargetTypeDto.USB2;

				case CSVSaveTargetType.USB3:
					return CSVSaveTargetTypeDto.USB3;

				// None is mapped like any real target, so it survives a round trip rather than
				// falling into the throwing default.
				case CSVSaveTargetType.None:
					return CSVSaveTargetTypeDto.None;

				case CSVSaveTargetType.File:
					return CSVSaveTargetTypeDto.File;

				case CSVSaveTargetType.MemoryCardFile:
					return CSVSaveTargetTypeDto.MemoryCardFile;

				case CSVSaveTargetType.USBMemoryFile:
					return CSVSaveTargetTypeDto.USBMemoryFile;

				case CSVSaveTargetType.Server:
					return CSVSaveTargetTypeDto.Server;

				case CSVSaveTargetType.Txt:
					return CSVSaveTargetTypeDto.Txt;

				case CSVSaveTargetType.Excel_xlsx:
					return CSVSaveTargetTypeDto.Excel_xlsx;

				case CSVSaveTargetType.Word_docx:
					return CSVSaveTargetTypeDto.Word_docx;

				case CSVSaveTargetType.Word_doc:
					return CSVSaveTargetTypeDto.Word_doc;

				// Reached only for values that are none of the named members; the message is
				// "unknown type:" plus the enum's type name, a dot and the value, so an undefined
				// 99 ends in ".99".
				default:
					throw new InvalidCastException(
						"unknown type:" + cSVSaveTargetType.GetType() + "." + cSVSaveTargetType);
			}
		}

		/// <summary>
		/// Convert from dto to CSVSaveTargetType.
		/// </summary>
		/// <param name="cSVSaveTargetTypeDto">Instance of CSVSaveTargetTypeDto.</param>
		/// <returns>Instance of CSVSaveTargetType.</returns>
		public static CSVSaveTargetType FromDto(this CSVSaveTargetTypeDto cSVSaveTargetTypeDto)
		{
			// Exact inverse of ToDto: every case there must have its counterpart here, in either
			// order.
			switch (cSVSaveTargetTypeDto) {
				case CSVSaveTargetTypeDto.HMI:
					return CSVSaveTargetType.HMI;

				case CSVSaveTargetTypeDto.SD:
					return CSVSaveTargetType.SD;

				case CSVSaveTargetTypeDto.USB1:
					return CSVSaveTargetType.USB1;

				case CSVSaveTargetTypeDto.USB2:
					return CSVSaveTargetType.USB2;

				case CSVSaveTargetTypeDto.USB3:
					return CSVSaveTargetType.USB3;

				case CSVSaveTargetTypeDto.None:
					return CSVSaveTargetType.None;

				case CSVSaveTargetTypeDto.File:
					return CSVSaveTargetType.File;

				case CSVSaveTargetTypeDto.MemoryCardFile:
					return CSVSaveTargetType.MemoryCardFile;

				case CSVSaveTargetTypeDto.USBMemoryFile:
					return CSVSaveTargetType.USBMemoryFile;

				case CSVSaveTargetTypeDto.Server:
					return CSVSaveTargetType.Server;

				case CSVSaveTargetTypeDto.Txt:
					return CSVSaveTargetType.Txt;

				case CSVSaveTargetTypeDto.Excel_xlsx:
					return CSVSaveTargetType.Excel_xlsx;

				case CSVSaveTargetTypeDto.Word_docx:
					return CSVSaveTargetType.Word_docx;

				case CSVSaveTargetTypeDto.Word_doc:
					return CSVSaveTargetType.Word_doc;

				// As in ToDto, an undefined DTO value throws rather than defaulting to None.
				default:
					throw new InvalidCastException("unknown type:" +
						cSVSaveTargetTypeDto.GetType() + "." + cSVSaveTargetTypeDto);
			}
		}
	}
}
