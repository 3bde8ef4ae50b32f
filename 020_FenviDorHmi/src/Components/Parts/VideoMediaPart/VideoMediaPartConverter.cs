namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
	using System;
	using FenviDor.Components.Parts.VideoMediaPart;

	/// <summary>
	/// Converter class for CameraMonitoringSystemType.
	/// </summary>
	public static class CameraMonitoringSystemTypeExtension
	{
		/// <summary>
		/// Convert from CameraMonitoringSystemType to Dto.
		/// </summary>
		/// <param name="cameraMonitoringSystemType">Instance of CameraMonitoringSystemType.</param>
		/// <returns>Instance of CameraMonitoringSystemTypeDto.</returns>
		public static CameraMonitoringSystemTypeDto ToDto(this CameraMonitoringSystemType cameraMonitoringSystemType)
		{
			// PAL and NTSC are the only two analog video standards accepted, and a new standard
			// must be added to both switches.
			switch (cameraMonitoringSystemType) {
				case CameraMonitoringSystemType.PAL:
					return CameraMonitoringSystemTypeDto.PAL;

				case CameraMonitoringSystemType.NTSC:
					return CameraMonitoringSystemTypeDto.NTSC;

				// An undefined standard throws instead of assuming PAL or NTSC, because choosing
				// the wrong one would change the frame timing.
				default:
					throw new InvalidCastException("unknown type:" +
						cameraMonitoringSystemType.GetType() + "." + cameraMonitoringSystemType);
			}
		}

		/// <summary>
		/// Convert from dto to CameraMonitoringSystemType.
		/// </summary>
		/// <param name="cameraMonitoringSystemTypeDto">Instance of CameraMonitoringSystemTypeDto.</param>
		/// <returns>Instance of CameraMonitoringSystemType.</returns>
		public static CameraMonitoringSystemType FromDto(
		this CameraMonitoringSystemTypeDto cameraMonitoringSystemTypeDto)
		{
			// Keep this switch in step with ToDto so the chosen standard always round-trips
			// unchanged.
			switch (cameraMonitoringSystemTypeDto) {
				case CameraMonitoringSystemTypeDto.PAL:
					return CameraMonitoringSystemType.PAL;

				case CameraMonitoringSystemTypeDto.NTSC:
					return CameraMonitoringSystemType.NTSC;

				// An undefined stored value throws with its type and raw number in the message.
				default:
					throw new InvalidCastException("unknown type:" +
						cameraMonitoringSystemTypeDto.GetType() + "." + cameraMonitoringSystemTypeDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
	using System;
	using FenviDor.Components.Parts.VideoMediaPart;

	/// <summary>
	/// Converter class for DisplayTimeMode.
	/// </summary>
	public static class DisplayTimeModeExtension
	{
		/// <summary>
		/// Convert from DisplayTimeMode to Dto.
		/// </summary>
		/// <param name="displayTimeMode">Instance of DisplayTimeMode.</param>
		/// <returns>Instance of DisplayTimeModeDto.</returns>
		public static DisplayTimeModeDto ToDto(this DisplayTimeMode displayTimeMode)
		{
			// Elapsed and remaining time are the only two display modes, and both switches must
			// list the same members.
			switch (displayTimeMode) {
				case DisplayTimeMode.ElapsedTime:
					return DisplayTimeModeDto.ElapsedTime;

				case DisplayTimeMode.RemainingTime:
					return DisplayTimeModeDto.RemainingTime;

				// An undefined mode throws rather than defaulting to ElapsedTime.
				default:
					throw new InvalidCastException(
						"unknown type:" + displayTimeMode.GetType() + "." + displayTimeMode);
			}
		}

		/// <summary>
		/// Convert from dto to DisplayTimeMode.
		/// </summary>
		/// <param name="displayTimeModeDto">Instance of DisplayTimeModeDto.</param>
		/// <returns>Instance of DisplayTimeMode.</returns>
		public static DisplayTimeMode FromDto(this DisplayTimeModeDto displayTimeModeDto)
		{
			// Keep this switch in step with ToDto so a saved mode always reads back unchanged.
			switch (displayTimeModeDto) {
				case DisplayTimeModeDto.ElapsedTime:
					return DisplayTimeMode.ElapsedTime;

				case DisplayTimeModeDto.RemainingTime:
					return DisplayTimeMode.RemainingTime;

				// An undefined stored value throws instead of being read as a valid mode.
				default:
					throw new InvalidCastException("unknown type:" +
						displayTimeModeDto.GetType() + "." + displayTimeModeDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
	using System;
	using FenviDor.Components.Parts.VideoMediaPart;

	/// <summary>
	/// Converter class for MediaPlayerRepeatMode.
	/// </summary>
	public static class MediaPlayerRepeatModeExtension
	{
		/// <summary>
		/// Convert from MediaPlayerRepeatMode to Dto.
		/// </summary>
		/// <param name="mediaPlayerRepeatMode">Instance of MediaPlayerRepeatMode.</param>
		/// <returns>Instance of MediaPlayerRepeatModeDto.</returns>
		public static MediaPlayerRepeatModeDto ToDto(this MediaPlayerRepeatMode mediaPlayerRepeatMode)
		{
			// Only RepeatForever and Shuffle are mapped, so any other repeat mode added to the
			// enum will throw until both switches are updated.
			switch (mediaPlayerRepeatMode) {
				case MediaPlayerRepeatMode.RepeatForever:
					return MediaPlayerRepeatModeDto.RepeatForever;

				case MediaPlayerRepeatMode.Shuffle:
					return MediaPlayerRepeatModeDto.Shuffle;

				// An undefined mode throws instead of defaulting to RepeatForever.
				default:
					throw new InvalidCastException(
						"unknown type:" + mediaPlayerRepeatMode.GetType() + "." + mediaPlayerRepeatMode);
			}
		}

		/// <summary>
		/// Convert from dto to MediaPlayerRepeatMode.
		/// </summary>
		/// <param name="mediaPlayerRepeatModeDto">Instance of MediaPlayerRepeatModeDto.</param>
		/// <returns>Instance of MediaPlayerRepeatMode.</returns>
		public static MediaPlayerRepeatMode FromDto(this MediaPlayerRepeatModeDto mediaPlayerRepeatModeDto)
		{
			// Keep this switch in step with ToDto so a saved repeat mode always reads back
			// unchanged.
			switch (mediaPlayerRepeatModeDto) {
				case MediaPlayerRepeatModeDto.RepeatForever:
					return MediaPlayerRepeatMode.RepeatForever;

				case MediaPlayerRepeatModeDto.Shuffle:
					return MediaPlayerRepeatMode.Shuffle;

				// An undefined stored value throws with its type and raw number in the message.
				default:
					throw new InvalidCastException("unknown type:" +
						mediaPlayerRepeatModeDto.GetType() + "." + mediaPlayerRepeatModeDto);
			}
		}
	}
}

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
	using System;
	using FenviDor.Components.Parts.VideoMediaPart;

	/// <summary>
	/// Converter class for MediaSource.
	/// </summary>
	public static class MediaSourceExtension
	{
		/// <summary>
		/// Convert from MediaSource to Dto.
		/// </summary>
		/// <param name="mediaSource">Instance of MediaSource.</param>
		/// <returns>Instance of MediaSourceDto.</returns>
		public static MediaSourceDto ToDto(this MediaSource mediaSource)
		{
			// The three sources map by name, so the numbers stored for the DTO enum may differ
			// from MediaSource.
			switch (mediaSource) {
				case MediaSource.URL:
					return MediaSourceDto.URL;

				case MediaSource.IPAddress:
					return MediaSourceDto.IPAddress;

				case MediaSource.FlexServiceNumber:
					return MediaSourceDto.FlexServiceNumber;

				// An undefined source throws instead of defaulting to URL.
				default:
					throw new InvalidCastException(
						"unknown type:" + mediaSource.GetType() + "." + mediaSource);
			}
		}

		/// <summary>
		/// Convert from dto to MediaSource.
		/// </summary>
		/// <param name="mediaSourceDto">Instance of MediaSourceDto.</param>
		/// <returns>Instance of MediaSource.</returns>
		public static MediaSource FromDto(this MediaSourceDto mediaSourceDto)
		{
			// Keep this switch in step with ToDto so each source, for example IPAddress,
			// round-trips unchanged.
			switch (mediaSourceDto) {
				case MediaSourceDto.URL:
					return MediaSource.URL;

				case MediaSourceDto.IPAddress:
					return MediaSource.IPAddress;

				case MediaSourceDto.FlexServiceNumber:
					return MediaSource.FlexServiceNumber;

				// An undefined stored value throws rather than being read as a valid source.
				default:
					throw new InvalidCastException("unknown type:" +
						mediaSourceDto.GetType() + "." + mediaSourceDto);
			}
		}
	}
}
