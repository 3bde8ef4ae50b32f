namespace FenviDor.Hmi.Components.Parts
{
	using System;
	using FenviDor.Components.Parts;

	/// <summary>
	/// Extension methods.
	/// </summary>
	public static class ControlSettingsEnableTypeExtension
	{
		/// <summary>
		/// Convert from ControlSettingsEnableType to Dto.
		/// </summary>
		/// <param name="controlSettingsEnableType">Instance of ControlSettingsEnableType.</param>
		/// <returns>Instance of ControlSettingsEnableTypeDto.</returns>
		public static ControlSettingsEnableTypeDto ToDto(this ControlSettingsEnableType controlSettingsEnableType)
		{
			// There are only two modes, and a new member in either enum must be added to both
			// switches or it will throw.
			switch (controlSettingsEnableType) {
				case ControlSettingsEnableType.Always:
					return ControlSettingsEnableTypeDto.Always;

				case ControlSettingsEnableType.Condition:
					return ControlSettingsEnableTypeDto.Condition;

				// An undefined value throws instead of falling back to Always, so a damaged
				// setting is not silently enabled.
				default:
					throw new InvalidCastException(
						"unknown type:" + controlSettingsEnableType.GetType() + "." + controlSettingsEnableType);
			}
		}

		/// <summary>
		/// Convert from dto to ControlSettingsEnableType.
		/// </summary>
		/// <param name="controlSettingsEnableTypeDto">Instance of ControlSettingsEnableTypeDto.</param>
		/// <returns>Instance of ControlSettingsEnableType.</returns>
		public static ControlSettingsEnableType FromDto(this ControlSettingsEnableTypeDto controlSettingsEnableTypeDto)
		{
			// Keep this switch in step with ToDto so a saved setting always reads back unchanged.
			switch (controlSettingsEnableTypeDto) {
				case ControlSettingsEnableTypeDto.Always:
					return ControlSettingsEnableType.Always;

				case ControlSettingsEnableTypeDto.Condition:
					return ControlSettingsEnableType.Condition;

				default:
					throw new InvalidCastException(
						"unknown type:" + controlSettingsEnableTypeDto.GetType() + "." + controlSettingsEnableTypeDto);
			}
		}
	}
}
