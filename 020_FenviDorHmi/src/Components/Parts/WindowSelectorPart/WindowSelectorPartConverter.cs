namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart
{
	using System;
	using FenviDor.Components.Parts.WindowSelectorPart;

	/// <summary>
	/// Converter class for TabPosition.
	/// </summary>
	public static class TabPositionExtension
	{
		/// <summary>
		/// Convert from TabPosition to Dto.
		/// </summary>
		/// <param name="tabPosition">Instance of TabPosition.</param>
		/// <returns>Instance of TabPositionDto.</returns>
		public static TabPositionDto ToDto(this TabPosition tabPosition)
		{
			// All four sides map by name, so the DTO numbering may be changed independently of
			// TabPosition.
			switch (tabPosition) {
				case TabPosition.Top:
					return TabPositionDto.Top;

				case TabPosition.Bottom:
					return TabPositionDto.Bottom;

				case TabPosition.Left:
					return TabPositionDto.Left;

				case TabPosition.Right:
					return TabPositionDto.Right;

				// An undefined side throws rather than defaulting to Top, so a bad stored value is
				// not silently replaced.
				default:
					throw new InvalidCastException(
						"unknown type:" + tabPosition.GetType() + "." + tabPosition);
			}
		}

		/// <summary>
		/// Convert from dto to TabPosition.
		/// </summary>
		/// <param name="tabPositionDto">Instance of TabPositionDto.</param>
		/// <returns>Instance of TabPosition.</returns>
		public static TabPosition FromDto(this TabPositionDto tabPositionDto)
		{
			// Keep this switch in step with ToDto so each tab position, for example Left, reads
			// back as the same side.
			switch (tabPositionDto) {
				case TabPositionDto.Top:
					return TabPosition.Top;

				case TabPositionDto.Bottom:
					return TabPosition.Bottom;

				case TabPositionDto.Left:
					return TabPosition.Left;

				case TabPositionDto.Right:
					return TabPosition.Right;

				// An undefined DTO value, such as one from a damaged or newer file, throws
				// InvalidCastException with its type and number.
				default:
					throw new InvalidCastException("unknown type:" +
						tabPositionDto.GetType() + "." + tabPositionDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart
{
	using System;
	using FenviDor.Components.Parts.WindowSelectorPart;

	/// <summary>
	/// Converter class for TitleHorizontalAlignment.
	/// </summary>
	public static class TitleHorizontalAlignmentExtension
	{
		/// <summary>
		/// Convert from TitleHorizontalAlignment to Dto.
		/// </summary>
		/// <param name="titleHorizontalAlignment">Instance of TitleHorizontalAlignment.</param>
		/// <returns>Instance of TitleHorizontalAlignmentDto.</returns>
		public static TitleHorizontalAlignmentDto ToDto(this TitleHorizontalAlignment titleHorizontalAlignment)
		{
			// Title alignment has only three members and no Stretch, unlike the WPF
			// HorizontalAlignment handled in TextDtoExtensions.
			switch (titleHorizontalAlignment) {
				case TitleHorizontalAlignment.Left:
					return TitleHorizontalAlignmentDto.Left;

				case TitleHorizontalAlignment.Center:
					return TitleHorizontalAlignmentDto.Center;

				case TitleHorizontalAlignment.Right:
					return TitleHorizontalAlignmentDto.Right;

				// An undefined value throws instead of defaulting to Left.
				default:
					throw new InvalidCastException(
						"unknown type:" + titleHorizontalAlignment.GetType() + "." + titleHorizontalAlignment);
			}
		}

		/// <summary>
		/// Convert from dto to TitleHorizontalAlignment.
		/// </summary>
		/// <param name="titleHorizontalAlignmentDto">Instance of TitleHorizontalAlignmentDto.</param>
		/// <returns>Instance of TitleHorizontalAlignment.</returns>
		public static TitleHorizontalAlignment FromDto(this TitleHorizontalAlignmentDto titleHorizontalAlignmentDto)
		{
			// Keep this switch in step with ToDto so Left, Center and Right each round-trip
			// unchanged.
			switch (titleHorizontalAlignmentDto) {
				case TitleHorizontalAlignmentDto.Left:
					return TitleHorizontalAlignment.Left;

				case TitleHorizontalAlignmentDto.Center:
					return TitleHorizontalAlignment.Center;

				case TitleHorizontalAlignmentDto.Right:
					return TitleHorizontalAlignment.Right;

				// An undefined stored value throws rather than being treated as a valid alignment.
				default:
					throw new InvalidCastException("unknown type:" +
						titleHorizontalAlignmentDto.GetType() + "." + titleHorizontalAlignmentDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart
{
	using System;
	using FenviDor.Components.Parts.WindowSelectorPart;

	/// <summary>
	/// Converter class for TitleVerticalAlignment.
	/// </summary>
	public static class TitleVerticalAlignmentExtension
	{
		/// <summary>
		/// Convert from TitleVerticalAlignment to Dto.
		/// </summary>
		/// <param name="titleVerticalAlignment">Instance of TitleVerticalAlignment.</param>
		/// <returns>Instance of TitleVerticalAlignmentDto.</returns>
		public static TitleVerticalAlignmentDto ToDto(this TitleVerticalAlignment titleVerticalAlignment)
		{
			// Title alignment has only three members and no Stretch, unlike the WPF
			// VerticalAlignment handled in TextDtoExtensions.
			switch (titleVerticalAlignment) {
				case TitleVerticalAlignment.Top:
					return TitleVerticalAlignmentDto.Top;

				case TitleVerticalAlignment.Center:
					return TitleVerticalAlignmentDto.Center;

				case TitleVerticalAlignment.Bottom:
					return TitleVerticalAlignmentDto.Bottom;

				// An undefined value throws instead of defaulting to Top.
				default:
					throw new InvalidCastException(
						"unknown type:" + titleVerticalAlignment.GetType() + "." + titleVerticalAlignment);
			}
		}

		/// <summary>
		/// Convert from dto to TitleVerticalAlignment.
		/// </summary>
		/// <param name="titleVerticalAlignmentDto">Instance of TitleVerticalAlignmentDto.</param>
		/// <returns>Instance of TitleVerticalAlignment.</returns>
		public static TitleVerticalAlignment FromDto(this TitleVerticalAlignmentDto titleVerticalAlignmentDto)
		{
			// Keep this switch in step with ToDto so Top, Center and Bottom each round-trip
			// unchanged.
			switch (titleVerticalAlignmentDto) {
				case TitleVerticalAlignmentDto.Top:
					return TitleVerticalAlignment.Top;

				case TitleVerticalAlignmentDto.Center:
					return TitleVerticalAlignment.Center;

				case TitleVerticalAlignmentDto.Bottom:
					return TitleVerticalAlignment.Bottom;

				// An undefined stored value throws rather than being read as a valid alignment.
				default:
					throw new InvalidCastException("unknown type:" +
						titleVerticalAlignmentDto.GetType() + "." + titleVerticalAlignmentDto);
			}
		}
	}
}
