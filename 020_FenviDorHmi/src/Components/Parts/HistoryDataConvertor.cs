/*
 * Maps history-data save methods between the logic enum and its DTO enum in both directions, and
 * supplies a TypeConverter that turns a save method into display text. The two extension methods
 * mirror each other over nine members and throw InvalidCastException on any other value. The
 * converter picks a localized label for EveryDay and SingleFile only; every other member shows the
 * SingleFile label. It returns that text whatever destinationType is requested.
 */
namespace FenviDor.Hmi.Components.Parts
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using FenviDor.Models.HMI;
	using FenviDor.Services.Fs;

	/// <summary>
	/// Extension method to convert from DTO to logic.
	/// </summary>
	public static class HistoryDataSaveMethodExtension
	{
		/// <summary>
		/// Convert to dto.
		/// </summary>
		/// <param name="historyDataSaveMethod">Instance of HistoryDataSaveMethod.</param>
		/// <returns>Instance of HistoryDataSaveMethodDto.</returns>
		public static HistoryDataSaveMethodDto ToDto(this HistoryDataSaveMethod historyDataSaveMethod)
		{
			// Nine members map one to one by name, so ToDto followed by FromDto returns the
			// original value for each of them.
			switch (historyDataSaveMethod) {
				case HistoryDataSaveMethod.EveryDay:
					return HistoryDataSaveMethodDto.EveryDay;

				case HistoryDataSaveMethod.SingleFile:
					return HistoryDataSaveMethodDto.SingleFile;

				case HistoryDataSaveMethod.Custom:
					return HistoryDataSaveMethodDto.Custom;

				case HistoryDataSaveMethod.Auto:
					return HistoryDataSaveMethodDto.Auto;

				case HistoryDataSaveMethod.AppendCSVFile:
					return HistoryDataSaveMethodDto.AppendCSVFile;

				// Once, Overwrite and Additional follow the same name-for-name pattern as the
				// cases separated by blank lines.
				case HistoryDataSaveMethod.Once:
					return HistoryDataSaveMethodDto.Once;
				case HistoryDataSaveMethod.Overwrite:
					return HistoryDataSaveMethodDto.Overwrite;
				case HistoryDataSaveMethod.Additional:
					return HistoryDataSaveMethodDto.Additional;

				case HistoryDataSaveMethod.EveryTime_RenameHistory:
					return HistoryDataSaveMethodDto.EveryTime_RenameHistory;

				// An undefined value, for example an integer cast to the enum, throws with the
				// type name and raw value in the message.
				default:
					throw new InvalidCastException(
						"unknown type:" + historyDataSaveMethod.GetType() + "." + historyDataSaveMethod);
			}
		}

		/// <summary>
		/// Convert from dto to logic.
		/// </summary>
		/// <param name="historyDataSaveMethodDto">Instance of HistoryDataSaveMethodDto.</param>
		/// <returns>Instance of HistoryDataSaveMethod.</returns>
		public static HistoryDataSaveMethod FromDto(this HistoryDataSaveMethodDto historyDataSaveMethodDto)
		{
			// Inverse of ToDto; a member added to the enums needs a case in both methods.
			switch (historyDataSaveMethodDto) {
				case HistoryDataSaveMethodDto.EveryDay:
					return HistoryDataSaveMethod.EveryDay;

				case HistoryDataSaveMethodDto.SingleFile:
					return HistoryDataSaveMethod.SingleFile;

				case HistoryDataSaveMethodDto.Custom:
					return HistoryDataSaveMethod.Custom;

				case HistoryDataSaveMethodDto.Auto:
					return HistoryDataSaveMethod.Auto;

				case HistoryDataSaveMethodDto.AppendCSVFile:
					return HistoryDataSaveMethod.AppendCSVFile;

				case HistoryDataSaveMethodDto.Once:
					return HistoryDataSaveMethod.Once;
				case HistoryDataSaveMethodDto.Overwrite:
					return HistoryDataSaveMethod.Overwrite;
				case HistoryDataSaveMethodDto.Additional:
					return HistoryDataSaveMethod.Additional;

				case HistoryDataSaveMethodDto.EveryTime_RenameHistory:
					return HistoryDataSaveMethod.EveryTime_RenameHistory;

				// Mirrors the ToDto default, so undefined DTO values are rejected instead of
				// mapped.
				default:
					throw new InvalidCastException("unknown type:" +
						historyDataSaveMethodDto.GetType() + "." + historyDataSaveMethodDto);
			}
		}
	}

	/// <summary>
	/// Converter class for HistoryDataSaveMethod.
	/// </summary>
	public class HistoryDataSaveMethodConverter : TypeConverter
	{
		/// <summary>
		/// Initializes a new instance of the HistoryDataSaveMethodConverter class.
		/// </summary>
		public HistoryDataSaveMethodConverter()
		{
		}

		/// <summary>
		/// Convert to value from type.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <param name="culture">Culture information.</param>
		/// <param name="value">Value.</param>
		/// <param name="destinationType">Destination type.</param>
		/// <returns>Converted result.</returns>
		public override object ConvertTo(
		ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// The value is unboxed straight to HistoryDataSaveMethod: a null value throws
			// NullReferenceException and a boxed value of another type throws
			// InvalidCastException.
			switch ((HistoryDataSaveMethod)value) {
				case HistoryDataSaveMethod.EveryDay:
					// A ${res:...} resource reference is passed to StringParser.Parse, and its
					// result is returned as the display text.
					return StringParser.Parse(
						"${res:FenviDor.HMI.Controls.HistoryDataSaveBox_EveryDay}");

				case HistoryDataSaveMethod.SingleFile:
					return StringParser.Parse(
						"${res:FenviDor.HMI.Controls.HistoryDataSaveBox_SingleFile}");

				// Every other member, such as Custom, Auto or Once, lands here and shows the
				// SingleFile label, so the text alone cannot tell them apart from SingleFile.
				default:
					return StringParser.Parse(
						"${res:FenviDor.HMI.Controls.HistoryDataSaveBox_SingleFile}");
			}
		}
	}
}
