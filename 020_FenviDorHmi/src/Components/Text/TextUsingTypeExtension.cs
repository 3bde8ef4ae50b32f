namespace FenviDor.Hmi.Components.Text
{
	using System.ComponentModel;
	using FenviDor.Components.Text;
	using FenviDor.Hmi.Components.Graphicses.StaticText;

	/// <summary>
	/// Provides extension methods for converting t TextUsingTypeDto to WPF library's type.
	/// </summary>
	public static class TextUsingTypeExtension
	{
		/// <summary>
		/// Convert light text using type to heavy text using type.
		/// </summary>
		/// <param name="staticTextUsingType">AnimationItemTextUsingType instance.</param>
		/// <returns>Converted text using type.</returns>
		public static TextUsingType ToTextUsingType(this StaticTextUsingType staticTextUsingType)
		{
			// The static-text enum has no None member, so there is no case that yields
			// TextUsingType.None.
			switch (staticTextUsingType) {
				case StaticTextUsingType.TextLib:
					return TextUsingType.TextLib;

				// Label on the static-text side and Tag on the shared side are the same source
				// under two names.
				case StaticTextUsingType.Label:
					return TextUsingType.Tag;

				case StaticTextUsingType.StringTable:
					return TextUsingType.StringTable;

				// InvalidEnumArgumentException carries the raw integer, so an unknown value can be
				// traced in the message.
				default:
					throw new InvalidEnumArgumentException(
						"staticTextUsingType", (int)staticTextUsingType, typeof(StaticTextUsingType));
			}
		}

		/// <summary>
		/// Convert light tail text using type to heavy tail text using type.
		/// </summary>
		/// <param name="usingType">AnimationItemTextUsingType instance.</param>
		/// <returns>Converted text using type.</returns>
		public static StaticTextUsingType FromTextUsingType(this TextUsingType usingType)
		{
			// TextUsingType.None has no static-text counterpart and falls to the default, so it
			// throws here.
			switch (usingType) {
				case TextUsingType.TextLib:
					return StaticTextUsingType.TextLib;

				case TextUsingType.Tag:
					return StaticTextUsingType.Label;

				case TextUsingType.StringTable:
					return StaticTextUsingType.StringTable;

				default:
					throw new InvalidEnumArgumentException(
						"usingType", (int)usingType, typeof(TextUsingType));
			}
		}

		/// <summary>
		/// Convert from dto UsingType.
		/// </summary>
		/// <param name="usingType">Instance of UsingType dto.</param>
		/// <returns>Instance of UsingType object.</returns>
		public static TextUsingType FromDto(this TextUsingTypeDto usingType)
		{
			switch (usingType) {
				case TextUsingTypeDto.TextLib:
					return TextUsingType.TextLib;

				case TextUsingTypeDto.Tag:
					return TextUsingType.Tag;

				// Unlike the static-text mapping, None round-trips through the DTO.
				case TextUsingTypeDto.None:
					return TextUsingType.None;

				case TextUsingTypeDto.StringTable:
					return TextUsingType.StringTable;

				case TextUsingTypeDto.LocalizedLanguageList:
					return TextUsingType.LocalizedLanguageList;

				// The exception names StaticTextUsingType as the enum type even though the
				// argument is a TextUsingTypeDto.
				default:
					throw new InvalidEnumArgumentException(
						"usingType", (int)usingType, typeof(StaticTextUsingType));
			}
		}

		/// <summary>
		/// Convert to dto UsingType.
		/// </summary>
		/// <param name="usingType">Instance of UsingType.</param>
		/// <returns>Instance of UsingType dto.</returns>
		public static TextUsingTypeDto ToDto(this TextUsingType usingType)
		{
			// All members map one to one, so ToDto and FromDto are inverses for every defined
			// value.
			switch (usingType) {
				case TextUsingType.TextLib:
					return TextUsingTypeDto.TextLib;

				case TextUsingType.Tag:
					return TextUsingTypeDto.Tag;

				case TextUsingType.None:
					return TextUsingTypeDto.None;

				case TextUsingType.StringTable:
					return TextUsingTypeDto.StringTable;

				case TextUsingType.LocalizedLanguageList:
					return TextUsingTypeDto.LocalizedLanguageList;

				default:
					throw new InvalidEnumArgumentException(
						"usingType", (int)usingType, typeof(TextUsingType));
			}
		}
	}
}
