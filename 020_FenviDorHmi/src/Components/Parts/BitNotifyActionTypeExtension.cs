namespace FenviDor.Hmi.Components.Parts
{
	using System;
	using FenviDor.Components.Parts;

	/// <summary>
	/// Extension methods to convert from DTO to logic.
	/// </summary>
	public static class BitNotifyActionTypeExtension
	{
		/// <summary>
		/// Convert from BitNotifyActionType to Dto.
		/// </summary>
		/// <param name="bitNotifyActionType">Instance of BitNotifyActionType.</param>
		/// <returns>Instance of BitNotifyActionTypeDto.</returns>
		public static BitNotifyActionTypeDto ToDto(this BitNotifyActionType bitNotifyActionType)
		{
			// On and Off map to steady levels, while OnPulse and OffPulse map to momentary ones;
			// the four map by name in both directions.
			switch (bitNotifyActionType) {
				case BitNotifyActionType.On:
					return BitNotifyActionTypeDto.On;

				case BitNotifyActionType.Off:
					return BitNotifyActionTypeDto.Off;

				case BitNotifyActionType.OnPulse:
					return BitNotifyActionTypeDto.OnPulse;

				case BitNotifyActionType.OffPulse:
					return BitNotifyActionTypeDto.OffPulse;

				// An undefined value throws InvalidCastException, and the message shows the enum
				// type and the raw value.
				default:
					throw new InvalidCastException(
						"unknown type:" + bitNotifyActionType.GetType() + "." + bitNotifyActionType);
			}
		}

		/// <summary>
		/// Convert from dto to BitNotifyActionType.
		/// </summary>
		/// <param name="bitNotifyActionTypeDto">Instance of BitNotifyActionTypeDto.</param>
		/// <returns>Instance of BitNotifyActionType.</returns>
		public static BitNotifyActionType FromDto(this BitNotifyActionTypeDto bitNotifyActionTypeDto)
		{
			// Keep this switch in step with ToDto so a saved action always reads back as the same
			// action.
			switch (bitNotifyActionTypeDto) {
				case BitNotifyActionTypeDto.On:
					return BitNotifyActionType.On;

				case BitNotifyActionTypeDto.Off:
					return BitNotifyActionType.Off;

				case BitNotifyActionTypeDto.OnPulse:
					return BitNotifyActionType.OnPulse;

				case BitNotifyActionTypeDto.OffPulse:
					return BitNotifyActionType.OffPulse;

				default:
					throw new InvalidCastException("unknown type:" +
						bitNotifyActionTypeDto.GetType() + "." + bitNotifyActionTypeDto);
			}
		}
	}
}
