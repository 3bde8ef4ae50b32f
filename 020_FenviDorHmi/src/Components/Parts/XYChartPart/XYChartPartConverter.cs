namespace FenviDor.Hmi.Components.Parts.XYChartPart
{
	using System;
	using FenviDor.Components.Parts.XYChartPart;

	/// <summary>
	/// Converter class for Direction.
	/// </summary>
	public static class DirectionExtension
	{
		/// <summary>
		/// Convert from Direction to Dto.
		/// </summary>
		/// <param name="direction">Instance of Direction.</param>
		/// <returns>Instance of DirectionDto.</returns>
		public static DirectionDto ToDto(this Direction direction)
		{
			// The four directions map by name in both directions, and each axis has one pair:
			// left/right or top/bottom.
			switch (direction) {
				case Direction.LeftToRight:
					return DirectionDto.LeftToRight;

				case Direction.RightToLeft:
					return DirectionDto.RightToLeft;

				case Direction.TopToBottom:
					return DirectionDto.TopToBottom;

				case Direction.BottomToTop:
					return DirectionDto.BottomToTop;

				// An undefined direction throws instead of defaulting, so a damaged chart setting
				// shows up as an error.
				default:
					throw new InvalidCastException(
						"unknown type:" + direction.GetType() + "." + direction);
			}
		}

		/// <summary>
		/// Convert from dto to Direction.
		/// </summary>
		/// <param name="directionDto">Instance of DirectionDto.</param>
		/// <returns>Instance of Direction.</returns>
		public static Direction FromDto(this DirectionDto directionDto)
		{
			// Keep this switch in step with ToDto so every direction round-trips unchanged.
			switch (directionDto) {
				case DirectionDto.LeftToRight:
					return Direction.LeftToRight;

				case DirectionDto.RightToLeft:
					return Direction.RightToLeft;

				case DirectionDto.TopToBottom:
					return Direction.TopToBottom;

				case DirectionDto.BottomToTop:
					return Direction.BottomToTop;

				default:
					throw new InvalidCastException("unknown type:" +
						directionDto.GetType() + "." + directionDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.XYChartPart
{
	using System;
	using FenviDor.Components.Parts.XYChartPart;

	/// <summary>
	/// Converter class for ValueSettingMode.
	/// </summary>
	public static class ValueSettingModeExtension
	{
		/// <summary>
		/// Convert from ValueSettingMode to Dto.
		/// </summary>
		/// <param name="valueSettingMode">Instance of ValueSettingMode.</param>
		/// <returns>Instance of ValueSettingModeDto.</returns>
		public static ValueSettingModeDto ToDto(this ValueSettingMode valueSettingMode)
		{
			// There are only two modes, and both switches must list the same members or conversion
			// will throw.
			switch (valueSettingMode) {
				case ValueSettingMode.ReferenceChannel:
					return ValueSettingModeDto.ReferenceChannel;

				case ValueSettingMode.Current:
					return ValueSettingModeDto.Current;

				// An undefined mode throws rather than falling back to Current.
				default:
					throw new InvalidCastException(
						"unknown type:" + valueSettingMode.GetType() + "." + valueSettingMode);
			}
		}

		/// <summary>
		/// Convert from dto to ValueSettingMode.
		/// </summary>
		/// <param name="valueSettingModeDto">Instance of ValueSettingModeDto.</param>
		/// <returns>Instance of ValueSettingMode.</returns>
		public static ValueSettingMode FromDto(this ValueSettingModeDto valueSettingModeDto)
		{
			// Keep this switch in step with ToDto so a saved mode always reads back unchanged.
			switch (valueSettingModeDto) {
				case ValueSettingModeDto.ReferenceChannel:
					return ValueSettingMode.ReferenceChannel;

				case ValueSettingModeDto.Current:
					return ValueSettingMode.Current;

				default:
					throw new InvalidCastException("unknown type:" +
						valueSettingModeDto.GetType() + "." + valueSettingModeDto);
			}
		}
	}
}
