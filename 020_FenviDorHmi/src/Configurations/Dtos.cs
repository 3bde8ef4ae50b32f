/*
 * Converts each HMI configuration settings enum to its matching DTO enum and back, through paired
 * ToDto and FromDto extension methods. Each method is a switch that pairs members by identical
 * names, so the numeric values on the two sides need not match. A value that no case names falls
 * to the default branch, which throws InvalidCastException. An integer cast into the enum that
 * matches no member is one such value. For every named member shown, ToDto followed by FromDto
 * returns the member it started from, and the methods hold no state.
 */
using System;

namespace FenviDor.Hmi.Configurations
{
	/// <summary>
	/// Buzzer and SelectAudio map one to one. A member added to AudioType or AudioTypeDto needs a
	/// case in both methods below, or converting it throws.
	/// </summary>
	public static class AudioTypeExtension
	{
		/// <summary>
		/// Called as audioType.ToDto(). For example, AudioType.SelectAudio returns
		/// AudioTypeDto.SelectAudio, found by name through the switch with no lookup table and no
		/// numeric cast.
		/// </summary>
		public static FenviDor.HMI.AudioTypeDto ToDto(this AudioType audioType)
		{
			switch (audioType)
			{
			case AudioType.Buzzer:
				return global::FenviDor.HMI.AudioTypeDto.Buzzer;

			case AudioType.SelectAudio:
				return global::FenviDor.HMI.AudioTypeDto.SelectAudio;

			default:
				// An enum variable can hold any value of its underlying integer type, so an
				// integer cast in that names no member lands here. ToString then gives the bare
				// number: (AudioType)9 yields a message that ends in "AudioType.9", after the full
				// type name.
				throw new System.InvalidCastException("unknown type:" + audioType.GetType().ToString() + "." + audioType.ToString());
			}
		}

		/// <summary>
		/// Inverse of ToDto: AudioTypeDto.Buzzer comes back as AudioType.Buzzer, so converting a
		/// setting out and back in leaves it unchanged.
		/// </summary>
		public static AudioType FromDto(this global::FenviDor.HMI.AudioTypeDto audioTypeDto)
		{
			switch (audioTypeDto)
			{
			case global::FenviDor.HMI.AudioTypeDto.Buzzer:
				return AudioType.Buzzer;

			case global::FenviDor.HMI.AudioTypeDto.SelectAudio:
				return AudioType.SelectAudio;

			default:
				// The same failure path as ToDto. It is reached when the DTO holds an integer that
				// names none of its members, and the message then shows that integer after the
				// DTO's full type name.
				throw new System.InvalidCastException("unknown type:" + audioTypeDto.GetType().ToString() + "." + audioTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the LowFirst and HighFirst choice by name. No bytes are reordered here; only the
	/// setting is carried between the two enums.
	/// </summary>
	public static class ByteOrderTypeExtension
	{
		/// <summary>
		/// For example, ByteOrderType.HighFirst returns ByteOrderTypeDto.HighFirst. Any other value
		/// throws rather than falling back to LowFirst.
		/// </summary>
		public static FenviDor.HMI.ByteOrderTypeDto ToDto(this ByteOrderType byteOrderType)
		{
			switch (byteOrderType)
			{
			case ByteOrderType.LowFirst:
				return global::FenviDor.HMI.ByteOrderTypeDto.LowFirst;

			case ByteOrderType.HighFirst:
				return global::FenviDor.HMI.ByteOrderTypeDto.HighFirst;

			default:
				throw new System.InvalidCastException("unknown type:" + byteOrderType.GetType().ToString() + "." + byteOrderType.ToString());
			}
		}

		public static ByteOrderType FromDto(this global::FenviDor.HMI.ByteOrderTypeDto byteOrderTypeDto)
		{
			switch (byteOrderTypeDto)
			{
			case global::FenviDor.HMI.ByteOrderTypeDto.LowFirst:
				return ByteOrderType.LowFirst;

			case global::FenviDor.HMI.ByteOrderTypeDto.HighFirst:
				return ByteOrderType.HighFirst;

			default:
				throw new System.InvalidCastException("unknown type:" + byteOrderTypeDto.GetType().ToString() + "." + byteOrderTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// HMIIntrinsicClock and ExternalDevice map by identical names in both directions. A value
	/// outside these two throws in either method.
	/// </summary>
	public static class ClockSourceTypeExtension
	{
		public static FenviDor.HMI.ClockSourceTypeDto ToDto(this ClockSourceType clockSourceType)
		{
			switch (clockSourceType)
			{
			case ClockSourceType.HMIIntrinsicClock:
				return global::FenviDor.HMI.ClockSourceTypeDto.HMIIntrinsicClock;

			case ClockSourceType.ExternalDevice:
				return global::FenviDor.HMI.ClockSourceTypeDto.ExternalDevice;

			default:
				throw new System.InvalidCastException("unknown type:" + clockSourceType.GetType().ToString() + "." + clockSourceType.ToString());
			}
		}

		public static ClockSourceType FromDto(this global::FenviDor.HMI.ClockSourceTypeDto clockSourceTypeDto)
		{
			switch (clockSourceTypeDto)
			{
			case global::FenviDor.HMI.ClockSourceTypeDto.HMIIntrinsicClock:
				return ClockSourceType.HMIIntrinsicClock;

			case global::FenviDor.HMI.ClockSourceTypeDto.ExternalDevice:
				return ClockSourceType.ExternalDevice;

			default:
				throw new System.InvalidCastException("unknown type:" + clockSourceTypeDto.GetType().ToString() + "." + clockSourceTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Cycle and Trigger map one to one. Only the mode itself is converted here; no period or
	/// trigger value travels with it.
	/// </summary>
	public static class DataSampleModeExtension
	{
		public static FenviDor.HMI.DataSampleModeDto ToDto(this DataSampleMode dataSampleMode)
		{
			switch (dataSampleMode)
			{
			case DataSampleMode.Cycle:
				return global::FenviDor.HMI.DataSampleModeDto.Cycle;

			case DataSampleMode.Trigger:
				return global::FenviDor.HMI.DataSampleModeDto.Trigger;

			default:
				throw new System.InvalidCastException("unknown type:" + dataSampleMode.GetType().ToString() + "." + dataSampleMode.ToString());
			}
		}

		public static DataSampleMode FromDto(this global::FenviDor.HMI.DataSampleModeDto dataSampleModeDto)
		{
			switch (dataSampleModeDto)
			{
			case global::FenviDor.HMI.DataSampleModeDto.Cycle:
				return DataSampleMode.Cycle;

			case global::FenviDor.HMI.DataSampleModeDto.Trigger:
				return DataSampleMode.Trigger;

			default:
				throw new System.InvalidCastException("unknown type:" + dataSampleModeDto.GetType().ToString() + "." + dataSampleModeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Second and Millisecond are carried over by name only. No value is scaled, so the unit choice
	/// changes its enum type but not its meaning.
	/// </summary>
	public static class DataSampleUnitExtension
	{
		public static FenviDor.HMI.DataSampleUnitDto ToDto(this DataSampleUnit dataSampleUnit)
		{
			switch (dataSampleUnit)
			{
			case DataSampleUnit.Second:
				return global::FenviDor.HMI.DataSampleUnitDto.Second;

			case DataSampleUnit.Millisecond:
				return global::FenviDor.HMI.DataSampleUnitDto.Millisecond;

			default:
				throw new System.InvalidCastException("unknown type:" + dataSampleUnit.GetType().ToString() + "." + dataSampleUnit.ToString());
			}
		}

		public static DataSampleUnit FromDto(this global::FenviDor.HMI.DataSampleUnitDto dataSampleUnitDto)
		{
			switch (dataSampleUnitDto)
			{
			case global::FenviDor.HMI.DataSampleUnitDto.Second:
				return DataSampleUnit.Second;

			case global::FenviDor.HMI.DataSampleUnitDto.Millisecond:
				return DataSampleUnit.Millisecond;

			default:
				throw new System.InvalidCastException("unknown type:" + dataSampleUnitDto.GetType().ToString() + "." + dataSampleUnitDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the date separator choice (Slash, Line, Dot, SquigglyLine) to a DTO that lives in a different
	/// namespace from the other settings DTOs.
	/// </summary>
	public static class DateSeparatorTypeExtension
	{
		/// <summary>
		/// Four cases, one per separator. For example, DateSeparatorType.Dot returns
		/// DateSeparatorDto.Dot. A separator added to the enum but not to this switch would throw
		/// here even if FromDto knew it.
		/// </summary>
		public static FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto ToDto(this DateSeparatorType dateSeparator)
		{
			switch (dateSeparator)
			{
			case DateSeparatorType.Slash:
				return global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Slash;

			case DateSeparatorType.Line:
				return global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line;

			case DateSeparatorType.Dot:
				return global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Dot;

			case DateSeparatorType.SquigglyLine:
				return global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.SquigglyLine;

			default:
				// Reached by any value outside the four named separators. The message joins the
				// separator's full type name and its text, which is the bare number when no member
				// matches.
				throw new System.InvalidCastException("unknown type:" + dateSeparator.GetType().ToString() + "." + dateSeparator.ToString());
			}
		}

		/// <summary>
		/// Reverse of ToDto for the separator. All four members must be listed in both methods.
		/// </summary>
		public static DateSeparatorType FromDto(this global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto dateSeparatorDto)
		{
			switch (dateSeparatorDto)
			{
			case global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Slash:
				return DateSeparatorType.Slash;

			case global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line:
				return DateSeparatorType.Line;

			case global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Dot:
				return DateSeparatorType.Dot;

			case global::FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.SquigglyLine:
				return DateSeparatorType.SquigglyLine;

			default:
				throw new System.InvalidCastException("unknown type:" + dateSeparatorDto.GetType().ToString() + "." + dateSeparatorDto.ToString());
			}
		}
	}

	/// <summary>
	/// Code and Remote map by name. The conversion makes no authorization decision; it only carries
	/// which of the two was chosen.
	/// </summary>
	public static class ExtendedPropertyAuthorizedTypeExtension
	{
		public static FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto ToDto(this ExtendedPropertyAuthorizedType extendedPropertyAuthorizedType)
		{
			switch (extendedPropertyAuthorizedType)
			{
			case ExtendedPropertyAuthorizedType.Code:
				return global::FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto.Code;

			case ExtendedPropertyAuthorizedType.Remote:
				return global::FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto.Remote;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyAuthorizedType.GetType().ToString() + "." + extendedPropertyAuthorizedType.ToString());
			}
		}

		public static ExtendedPropertyAuthorizedType FromDto(this global::FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto extendedPropertyAuthorizedTypeDto)
		{
			switch (extendedPropertyAuthorizedTypeDto)
			{
			case global::FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto.Code:
				return ExtendedPropertyAuthorizedType.Code;

			case global::FenviDor.HMI.ExtendedPropertyAuthorizedTypeDto.Remote:
				return ExtendedPropertyAuthorizedType.Remote;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyAuthorizedTypeDto.GetType().ToString() + "." + extendedPropertyAuthorizedTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Up and Down map by name in both directions. Any other value, including one produced by a
	/// numeric cast, throws.
	/// </summary>
	public static class ExtendedPropertyPublicWindowPositionTypeExtension
	{
		public static FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto ToDto(this ExtendedPropertyPublicWindowPositionType extendedPropertyPublicWindowPositionType)
		{
			switch (extendedPropertyPublicWindowPositionType)
			{
			case ExtendedPropertyPublicWindowPositionType.Up:
				return global::FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto.Up;

			case ExtendedPropertyPublicWindowPositionType.Down:
				return global::FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto.Down;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyPublicWindowPositionType.GetType().ToString() + "." + extendedPropertyPublicWindowPositionType.ToString());
			}
		}

		public static ExtendedPropertyPublicWindowPositionType FromDto(this global::FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto extendedPropertyPublicWindowPositionTypeDto)
		{
			switch (extendedPropertyPublicWindowPositionTypeDto)
			{
			case global::FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto.Up:
				return ExtendedPropertyPublicWindowPositionType.Up;

			case global::FenviDor.HMI.ExtendedPropertyPublicWindowPositionTypeDto.Down:
				return ExtendedPropertyPublicWindowPositionType.Down;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyPublicWindowPositionTypeDto.GetType().ToString() + "." + extendedPropertyPublicWindowPositionTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// DateLimit and TimeLimit map by name. Only the kind of limit is converted, not any limit
	/// value.
	/// </summary>
	public static class ExtendedPropertyTrialLimitTypeExtension
	{
		public static FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto ToDto(this ExtendedPropertyTrialLimitType extendedPropertyTrialLimitType)
		{
			switch (extendedPropertyTrialLimitType)
			{
			case ExtendedPropertyTrialLimitType.DateLimit:
				return global::FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto.DateLimit;

			case ExtendedPropertyTrialLimitType.TimeLimit:
				return global::FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto.TimeLimit;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyTrialLimitType.GetType().ToString() + "." + extendedPropertyTrialLimitType.ToString());
			}
		}

		public static ExtendedPropertyTrialLimitType FromDto(this global::FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto extendedPropertyTrialLimitTypeDto)
		{
			switch (extendedPropertyTrialLimitTypeDto)
			{
			case global::FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto.DateLimit:
				return ExtendedPropertyTrialLimitType.DateLimit;

			case global::FenviDor.HMI.ExtendedPropertyTrialLimitTypeDto.TimeLimit:
				return ExtendedPropertyTrialLimitType.TimeLimit;

			default:
				throw new System.InvalidCastException("unknown type:" + extendedPropertyTrialLimitTypeDto.GetType().ToString() + "." + extendedPropertyTrialLimitTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// SelectedDays, AlternateDay and Address map by name. A value outside these three throws in
	/// either direction rather than falling back to a default member.
	/// </summary>
	public static class PlanTaskModelTypeExtension
	{
		public static FenviDor.HMI.PlanTaskModelTypeDto ToDto(this PlanTaskModelType planTaskModelType)
		{
			switch (planTaskModelType)
			{
			case PlanTaskModelType.SelectedDays:
				return global::FenviDor.HMI.PlanTaskModelTypeDto.SelectedDays;

			case PlanTaskModelType.AlternateDay:
				return global::FenviDor.HMI.PlanTaskModelTypeDto.AlternateDay;

			case PlanTaskModelType.Address:
				return global::FenviDor.HMI.PlanTaskModelTypeDto.Address;

			default:
				throw new System.InvalidCastException("unknown type:" + planTaskModelType.GetType().ToString() + "." + planTaskModelType.ToString());
			}
		}

		public static PlanTaskModelType FromDto(this global::FenviDor.HMI.PlanTaskModelTypeDto planTaskModelTypeDto)
		{
			switch (planTaskModelTypeDto)
			{
			case global::FenviDor.HMI.PlanTaskModelTypeDto.SelectedDays:
				return PlanTaskModelType.SelectedDays;

			case global::FenviDor.HMI.PlanTaskModelTypeDto.AlternateDay:
				return PlanTaskModelType.AlternateDay;

			case global::FenviDor.HMI.PlanTaskModelTypeDto.Address:
				return PlanTaskModelType.Address;

			default:
				throw new System.InvalidCastException("unknown type:" + planTaskModelTypeDto.GetType().ToString() + "." + planTaskModelTypeDto.ToString());
			}
		}
	}

    /// <summary>
    /// Unlike most pairs in this file, the DTO here lives under FenviDor.Models.HMI, which the
    /// global:: qualified names in both methods point to. Four members map by name: BitStatus,
    /// WordValue, Condition and Indifferent.
    /// </summary>
    public static class PLCTriggerConditionTypeExtension
    {
        public static global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto ToDto(this PLCTriggerConditionType pLCTriggerConditionType)
        {
            switch (pLCTriggerConditionType)
            {
                case PLCTriggerConditionType.BitStatus:
                    return global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.BitStatus;

                case PLCTriggerConditionType.WordValue:
                    return global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.WordValue;

                case PLCTriggerConditionType.Condition:
                    return global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.Condition;

                // Indifferent is an ordinary member here and converts like the other three. It is
                // not treated as a missing or default value.
                case PLCTriggerConditionType.Indifferent:
                    return global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.Indifferent;

                default:
                    throw new System.InvalidCastException("unknown type:" + pLCTriggerConditionType.GetType().ToString() + "." + pLCTriggerConditionType.ToString());
            }
        }

        /// <summary>
        /// Mirrors ToDto case for case, so each of the four trigger conditions round-trips.
        /// </summary>
        public static PLCTriggerConditionType FromDto(this global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto pLCTriggerConditionTypeDto)
        {
            switch (pLCTriggerConditionTypeDto)
            {
                case global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.BitStatus:
                    return PLCTriggerConditionType.BitStatus;

                case global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.WordValue:
                    return PLCTriggerConditionType.WordValue;

                case global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.Condition:
                    return PLCTriggerConditionType.Condition;

                case global::FenviDor.Models.HMI.PLCTriggerConditionTypeDto.Indifferent:
                    return PLCTriggerConditionType.Indifferent;

                default:
                    throw new System.InvalidCastException("unknown type:" + pLCTriggerConditionTypeDto.GetType().ToString() + "." + pLCTriggerConditionTypeDto.ToString());
            }
        }
    }

	/// <summary>
	/// Horizontal and Vertical map by name both ways. Any other value throws.
	/// </summary>
	public static class PrintDirectionExtension
	{
		public static FenviDor.HMI.PrintDirectionDto ToDto(this PrintDirection printDirection)
		{
			switch (printDirection)
			{
			case PrintDirection.Horizontal:
				return global::FenviDor.HMI.PrintDirectionDto.Horizontal;

			case PrintDirection.Vertical:
				return global::FenviDor.HMI.PrintDirectionDto.Vertical;

			default:
				throw new System.InvalidCastException("unknown type:" + printDirection.GetType().ToString() + "." + printDirection.ToString());
			}
		}

		public static PrintDirection FromDto(this global::FenviDor.HMI.PrintDirectionDto printDirectionDto)
		{
			switch (printDirectionDto)
			{
			case global::FenviDor.HMI.PrintDirectionDto.Horizontal:
				return PrintDirection.Horizontal;

			case global::FenviDor.HMI.PrintDirectionDto.Vertical:
				return PrintDirection.Vertical;

			default:
				throw new System.InvalidCastException("unknown type:" + printDirectionDto.GetType().ToString() + "." + printDirectionDto.ToString());
			}
		}
	}

	/// <summary>
	/// CurrentPage and ChangePage map by name in both directions. Any other value throws.
	/// </summary>
	public static class PrintPageTypeExtension
	{
		public static FenviDor.HMI.PrintPageTypeDto ToDto(this PrintPageType printPageType)
		{
			switch (printPageType)
			{
			case PrintPageType.CurrentPage:
				return global::FenviDor.HMI.PrintPageTypeDto.CurrentPage;

			case PrintPageType.ChangePage:
				return global::FenviDor.HMI.PrintPageTypeDto.ChangePage;

			default:
				throw new System.InvalidCastException("unknown type:" + printPageType.GetType().ToString() + "." + printPageType.ToString());
			}
		}

		public static PrintPageType FromDto(this global::FenviDor.HMI.PrintPageTypeDto printPageTypeDto)
		{
			switch (printPageTypeDto)
			{
			case global::FenviDor.HMI.PrintPageTypeDto.CurrentPage:
				return PrintPageType.CurrentPage;

			case global::FenviDor.HMI.PrintPageTypeDto.ChangePage:
				return PrintPageType.ChangePage;

			default:
				throw new System.InvalidCastException("unknown type:" + printPageTypeDto.GetType().ToString() + "." + printPageTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the ON/OFF value that an extended-property action writes to a bit. An unknown value
	/// throws in either direction.
	/// </summary>
	public static class SwitchTypeExtension
	{
		/// <summary>
		/// SwitchType.ON returns SwitchTypeDto.ON and OFF returns OFF. There is no third state, so
		/// any other value throws instead of being read as OFF.
		/// </summary>
		public static FenviDor.HMI.SwitchTypeDto ToDto(this SwitchType switchType)
		{
			switch (switchType)
			{
			case SwitchType.ON:
				return global::FenviDor.HMI.SwitchTypeDto.ON;

			case SwitchType.OFF:
				return global::FenviDor.HMI.SwitchTypeDto.OFF;

			default:
				throw new System.InvalidCastException("unknown type:" + switchType.GetType().ToString() + "." + switchType.ToString());
			}
		}

		public static SwitchType FromDto(this global::FenviDor.HMI.SwitchTypeDto switchTypeDto)
		{
			switch (switchTypeDto)
			{
			case global::FenviDor.HMI.SwitchTypeDto.ON:
				return SwitchType.ON;

			case global::FenviDor.HMI.SwitchTypeDto.OFF:
				return SwitchType.OFF;

			default:
				throw new System.InvalidCastException("unknown type:" + switchTypeDto.GetType().ToString() + "." + switchTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the date format of printed alarm records by name; the stored order differs, so no member is cast by number.
	/// </summary>
	public static class DateFormatTypeExtension
	{
		/// <summary>
		/// Thirteen cases, one per format name. For example, DateFormatType.YYMMDD returns
		/// DateFormatTypeDto.YYMMDD. None is a real member and converts like the rest instead of
		/// reaching the throw.
		/// </summary>
		public static FenviDor.HMI.DateFormatTypeDto ToDto(this DateFormatType dateFormatType)
		{
			switch (dateFormatType)
			{
			case DateFormatType.None:
				return global::FenviDor.HMI.DateFormatTypeDto.None;

			case DateFormatType.MMDD:
				return global::FenviDor.HMI.DateFormatTypeDto.MMDD;

			case DateFormatType.DDMM:
				return global::FenviDor.HMI.DateFormatTypeDto.DDMM;

			case DateFormatType.DD:
				return global::FenviDor.HMI.DateFormatTypeDto.DD;

			case DateFormatType.DDMMYY:
				return global::FenviDor.HMI.DateFormatTypeDto.DDMMYY;

			case DateFormatType.MMDDYY:
				return global::FenviDor.HMI.DateFormatTypeDto.MMDDYY;

			case DateFormatType.YYMMDD:
				return global::FenviDor.HMI.DateFormatTypeDto.YYMMDD;

			case DateFormatType.YYYYMMDD:
				return global::FenviDor.HMI.DateFormatTypeDto.YYYYMMDD;

			// HhYyyyMm keeps its mixed casing on both sides, and the switch matches it by
			// identifier exactly as written.
			case DateFormatType.HhYyyyMm:
				return global::FenviDor.HMI.DateFormatTypeDto.HhYyyyMm;

			case DateFormatType.MMDDYYYY:
				return global::FenviDor.HMI.DateFormatTypeDto.MMDDYYYY;

			case DateFormatType.DDMMYYYY:
				return global::FenviDor.HMI.DateFormatTypeDto.DDMMYYYY;

			case DateFormatType.Short:
				return global::FenviDor.HMI.DateFormatTypeDto.Short;

			case DateFormatType.Normal:
				return global::FenviDor.HMI.DateFormatTypeDto.Normal;

			default:
				throw new System.InvalidCastException("unknown type:" + dateFormatType.GetType().ToString() + "." + dateFormatType.ToString());
			}
		}

		/// <summary>
		/// Lists the same thirteen names as ToDto. A name present on only one side would convert in
		/// one direction and throw in the other.
		/// </summary>
		public static DateFormatType FromDto(this global::FenviDor.HMI.DateFormatTypeDto dateFormatTypeDto)
		{
			switch (dateFormatTypeDto)
			{
			case global::FenviDor.HMI.DateFormatTypeDto.None:
				return DateFormatType.None;

			case global::FenviDor.HMI.DateFormatTypeDto.MMDD:
				return DateFormatType.MMDD;

			case global::FenviDor.HMI.DateFormatTypeDto.DDMM:
				return DateFormatType.DDMM;

			case global::FenviDor.HMI.DateFormatTypeDto.DD:
				return DateFormatType.DD;

			case global::FenviDor.HMI.DateFormatTypeDto.DDMMYY:
				return DateFormatType.DDMMYY;

			case global::FenviDor.HMI.DateFormatTypeDto.MMDDYY:
				return DateFormatType.MMDDYY;

			case global::FenviDor.HMI.DateFormatTypeDto.YYMMDD:
				return DateFormatType.YYMMDD;

			case global::FenviDor.HMI.DateFormatTypeDto.YYYYMMDD:
				return DateFormatType.YYYYMMDD;

			case global::FenviDor.HMI.DateFormatTypeDto.HhYyyyMm:
				return DateFormatType.HhYyyyMm;

			case global::FenviDor.HMI.DateFormatTypeDto.MMDDYYYY:
				return DateFormatType.MMDDYYYY;

			case global::FenviDor.HMI.DateFormatTypeDto.DDMMYYYY:
				return DateFormatType.DDMMYYYY;

			case global::FenviDor.HMI.DateFormatTypeDto.Short:
				return DateFormatType.Short;

			case global::FenviDor.HMI.DateFormatTypeDto.Normal:
				return DateFormatType.Normal;

			default:
				throw new System.InvalidCastException("unknown type:" + dateFormatTypeDto.GetType().ToString() + "." + dateFormatTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the time format of printed alarm records by name. An unknown value throws in either direction.
	/// </summary>
	public static class TimeFormatTypeExtension
	{
		/// <summary>
		/// Seven cases map by name. For example, TimeFormatType.HHMMSS returns
		/// TimeFormatTypeDto.HHMMSS, and None converts like any other member.
		/// </summary>
		public static FenviDor.HMI.TimeFormatTypeDto ToDto(this TimeFormatType timeFormatType)
		{
			switch (timeFormatType)
			{
			case TimeFormatType.None:
				return global::FenviDor.HMI.TimeFormatTypeDto.None;

			case TimeFormatType.HHMM:
				return global::FenviDor.HMI.TimeFormatTypeDto.HHMM;

			case TimeFormatType.DDHHMM:
				return global::FenviDor.HMI.TimeFormatTypeDto.DDHHMM;

			case TimeFormatType.MMSS:
				return global::FenviDor.HMI.TimeFormatTypeDto.MMSS;

			case TimeFormatType.HHMMSS:
				return global::FenviDor.HMI.TimeFormatTypeDto.HHMMSS;

			case TimeFormatType.HHMMSSmS:
				return global::FenviDor.HMI.TimeFormatTypeDto.HHMMSSmS;

			// _24HMS has a leading underscore on both sides because a C# identifier cannot begin
			// with a digit.
			case TimeFormatType._24HMS:
				return global::FenviDor.HMI.TimeFormatTypeDto._24HMS;

			default:
				throw new System.InvalidCastException("unknown type:" + timeFormatType.GetType().ToString() + "." + timeFormatType.ToString());
			}
		}

		/// <summary>
		/// Mirrors ToDto case for case, so None and _24HMS round-trip like the other five formats.
		/// </summary>
		public static TimeFormatType FromDto(this global::FenviDor.HMI.TimeFormatTypeDto timeFormatTypeDto)
		{
			switch (timeFormatTypeDto)
			{
			case global::FenviDor.HMI.TimeFormatTypeDto.None:
				return TimeFormatType.None;

			case global::FenviDor.HMI.TimeFormatTypeDto.HHMM:
				return TimeFormatType.HHMM;

			case global::FenviDor.HMI.TimeFormatTypeDto.DDHHMM:
				return TimeFormatType.DDHHMM;

			case global::FenviDor.HMI.TimeFormatTypeDto.MMSS:
				return TimeFormatType.MMSS;

			case global::FenviDor.HMI.TimeFormatTypeDto.HHMMSS:
				return TimeFormatType.HHMMSS;

			case global::FenviDor.HMI.TimeFormatTypeDto.HHMMSSmS:
				return TimeFormatType.HHMMSSmS;

			case global::FenviDor.HMI.TimeFormatTypeDto._24HMS:
				return TimeFormatType._24HMS;

			default:
				throw new System.InvalidCastException("unknown type:" + timeFormatTypeDto.GetType().ToString() + "." + timeFormatTypeDto.ToString());
			}
		}
	}
}
