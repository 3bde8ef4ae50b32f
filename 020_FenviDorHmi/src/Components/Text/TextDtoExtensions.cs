namespace FenviDor.Hmi.Components.Text
{
	using System;
	using System.Windows;
	using FenviDor.Components.Text;

	/// <summary>
	/// Provides extension methods for converting TextAlignmentDto to WPF library's type.
	/// </summary>
	public static class TextDtoExtensions
	{
		#region Thickness

		/// <summary>
		/// Create WPF Thickness instance from DTO.
		/// </summary>
		/// <param name="dto">Instance of DTO.</param>
		/// <returns>WPF Thickness instance.</returns>
		public static Thickness FromDto(this ThicknessDto dto)
		{
			// Each side is copied as is, so negative or NaN margins pass through unchecked and the
			// order is left, top, right, bottom.
			return new Thickness(dto.Left, dto.Top, dto.Right, dto.Bottom);
		}

		/// <summary>
		/// Create DTO from WPF Thickness instance.
		/// </summary>
		/// <param name="thickness">WPF Thickness instance.</param>
		/// <returns>DTO.</returns>
		public static ThicknessDto ToDto(this Thickness thickness)
		{
			// Each side is copied unchanged, so FromDto(ToDto(t)) gives back the same four values.
			return new ThicknessDto {
				Left = thickness.Left,
				Top = thickness.Top,
				Right = thickness.Right,
				Bottom = thickness.Bottom,
			};
		}

		#endregion

		#region VerticalAlignment

		/// <summary>
		/// Convert to VerticalAlignment from VerticalAlignmentDto.
		/// </summary>
		/// <param name="dto">Instance of VerticalAlignmentDto.</param>
		/// <returns>Instance of VerticalAlignment.</returns>
		public static VerticalAlignment FromDto(this VerticalAlignmentDto dto)
		{
			// The mapping is by member name, not by numeric value, so the stored numbers of the
			// DTO enum may differ from the WPF ones without breaking the conversion.
			switch (dto) {
				case VerticalAlignmentDto.Bottom:
					return VerticalAlignment.Bottom;

				case VerticalAlignmentDto.Top:
					return VerticalAlignment.Top;

				case VerticalAlignmentDto.Center:
					return VerticalAlignment.Center;

				case VerticalAlignmentDto.Stretch:
					return VerticalAlignment.Stretch;

				// An undefined numeric value, such as one read from a damaged or newer project
				// file, throws instead of falling back to a default alignment.
				default:
					throw new ArgumentOutOfRangeException("dto", dto, null);
			}
		}

		/// <summary>
		/// Convert to VerticalAlignmentDto from VerticalAlignment.
		/// </summary>
		/// <param name="verticalAlignment">Instance of VerticalAlignment.</param>
		/// <returns>Instance of VerticalAlignmentDto.</returns>
		public static VerticalAlignmentDto ToDto(this VerticalAlignment verticalAlignment)
		{
			// Keep this switch in step with FromDto so every stored value reads back as the same
			// alignment.
			switch (verticalAlignment) {
				case VerticalAlignment.Bottom:
					return VerticalAlignmentDto.Bottom;

				case VerticalAlignment.Top:
					return VerticalAlignmentDto.Top;

				case VerticalAlignment.Center:
					return VerticalAlignmentDto.Center;

				case VerticalAlignment.Stretch:
					return VerticalAlignmentDto.Stretch;

				default:
					throw new ArgumentOutOfRangeException("verticalAlignment", verticalAlignment, null);
			}
		}

		#endregion

		#region HorizontalAlignment

		/// <summary>
		/// Convert to HorizontalAlignment from HorizontalAlignmentDto.
		/// </summary>
		/// <param name="dto">Instance of HorizontalAlignmentDto.</param>
		/// <returns>Instance of HorizontalAlignment.</returns>
		public static HorizontalAlignment FromDto(this HorizontalAlignmentDto dto)
		{
			// The mapping is by member name, so reordering either enum does not change the result.
			switch (dto) {
				case HorizontalAlignmentDto.Left:
					return HorizontalAlignment.Left;

				case HorizontalAlignmentDto.Right:
					return HorizontalAlignment.Right;

				case HorizontalAlignmentDto.Center:
					return HorizontalAlignment.Center;

				case HorizontalAlignmentDto.Stretch:
					return HorizontalAlignment.Stretch;

				// An undefined numeric value throws rather than silently becoming Left or Stretch.
				default:
					throw new ArgumentOutOfRangeException("dto", dto, null);
			}
		}

		/// <summary>
		/// Convert to HorizontalAlignmentDto from HorizontalAlignment.
		/// </summary>
		/// <param name="horizontalAlignment">Instance of HorizontalAlignment.</param>
		/// <returns>Instance of HorizontalAlignmentDto.</returns>
		public static HorizontalAlignmentDto ToDto(this HorizontalAlignment horizontalAlignment)
		{
			// Keep this switch in step with FromDto so a saved alignment always reads back
			// unchanged.
			switch (horizontalAlignment) {
				case HorizontalAlignment.Left:
					return HorizontalAlignmentDto.Left;

				case HorizontalAlignment.Right:
					return HorizontalAlignmentDto.Right;

				case HorizontalAlignment.Center:
					return HorizontalAlignmentDto.Center;

				case HorizontalAlignment.Stretch:
					return HorizontalAlignmentDto.Stretch;

				default:
					throw new ArgumentOutOfRangeException("horizontalAlignment", horizontalAlignment, null);
			}
		}

		#endregion
	}
}
