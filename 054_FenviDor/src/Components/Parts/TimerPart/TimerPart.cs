/*
 * Declares the data contracts for a timer part. TimerInfoDto holds display settings and a
 * TimerListInfoDto, and that list holds TimerItemInfoDto entries, each pairing trigger-and-break
 * settings with function settings. The types hold no logic apart from TimerListInfoDto.Default, so
 * they only carry data through a data contract serializer under one shared namespace and per-type
 * contract names. Every member uses EmitDefaultValue = false. This means false, zero, Guid.Empty,
 * zero enum values and nulls are left out of written data, and they come back as those same
 * defaults when read.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Torvoto.Annotations;
    using FenviDor.Models.HMI;

    /// <summary>
    /// Groups one function block and one trigger-and-break block, like TimerItemInfoDto, but its
    /// function element is named TimerFunction rather than TimerFunctionInfo. The two shapes are
    /// therefore not interchangeable on the wire even though they hold the same types.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerDetailsInfo")]
    public class TimerDetailsInfoDto
    {
        [DataMember(Name = "TimerFunction", EmitDefaultValue = false)]
        public TimerFunctionInfoDto TimerFunction { get; set; }

        [DataMember(Name = "TimerTriggerAndBreakInfo", EmitDefaultValue = false)]
        public TimerTriggerAndBreakInfoDto TimerTriggerAndBreakInfo { get; set; }
    }

    /// <summary>
    /// Settings are stored flat and independently: flags such as RunMacro, StatusSetting and
    /// IsAudioPlay sit beside the Guid or address they go with, and nothing here ties them
    /// together, so a cleared flag can still carry a stored target.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerFunctionInfo")]
    public class TimerFunctionInfoDto
    {
        [DataMember(Name = "RunMacro", EmitDefaultValue = false)]
        public bool RunMacro { get; set; }

        [DataMember(Name = "MacroSetting", EmitDefaultValue = false)]
        public Guid MacroSetting { get; set; }

        [DataMember(Name = "StatusSetting", EmitDefaultValue = false)]
        public bool StatusSetting { get; set; }

        [DataMember(Name = "SettingBitAndWord", EmitDefaultValue = false)]
        public SettingBitAndWordTypeDto SettingBitAndWord { get; set; }

        [DataMember(Name = "SettingWay", EmitDefaultValue = false)]
        public SettingWayTypeDto SettingWay { get; set; }

        [DataMember(Name = "BitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }

        [DataMember(Name = "WordAddress", EmitDefaultValue = false)]
        public AddressInfoDto WordAddress { get; set; }

        [DataMember(Name = "SettingValue", EmitDefaultValue = false)]
        public DataInfoDto SettingValue { get; set; }

        [DataMember(Name = "SubtractionValue", EmitDefaultValue = false)]
        public DataInfoDto SubtractionValue { get; set; }

        /// <summary>
        /// The value and option members from SubtractionValue down to EnableReverse each have a
        /// Minus-prefixed twin of the same type under its own contract name. Renaming any Name
        /// means data written under the old name no longer maps onto the property.
        /// </summary>
        [DataMember(Name = "MinusSubtractionValue", EmitDefaultValue = false)]
        public DataInfoDto MinusSubtractionValue { get; set; }

        [DataMember(Name = "MaxValue", EmitDefaultValue = false)]
        public DataInfoDto MaxValue { get; set; }

        [DataMember(Name = "MinusMaxValue", EmitDefaultValue = false)]
        public DataInfoDto MinusMaxValue { get; set; }

        [DataMember(Name = "MinValue", EmitDefaultValue = false)]
        public DataInfoDto MinValue { get; set; }

        [DataMember(Name = "MinusMinValue", EmitDefaultValue = false)]
        public DataInfoDto MinusMinValue { get; set; }

        [DataMember(Name = "TimerFunctionSetting", EmitDefaultValue = false)]
        public TimerFunctionSettingTypeDto TimerFunctionSetting { get; set; }

        /// <summary>
        /// A false flag is not written at all, so a reader must treat an absent element as false;
        /// the two cases cannot be told apart.
        /// </summary>
        [DataMember(Name = "EnableCircular", EmitDefaultValue = false)]
        public bool EnableCircular { get; set; }

        [DataMember(Name = "EnableReverse", EmitDefaultValue = false)]
        public bool EnableReverse { get; set; }

        [DataMember(Name = "MinusEnableCircular", EmitDefaultValue = false)]
        public bool MinusEnableCircular { get; set; }

        [DataMember(Name = "MinusEnableReverse", EmitDefaultValue = false)]
        public bool MinusEnableReverse { get; set; }

        [DataMember(Name = "IsAudioPlay", EmitDefaultValue = false)]
        public bool IsAudioPlay { get; set; }

        [DataMember(Name = "AudioID", EmitDefaultValue = false)]
        public Guid AudioID { get; set; }
    }

    /// <summary>
    /// Top-level timer component; as a derived contract, members contributed by ComponentBaseDto
    /// are serialized ahead of DisplaySettings and TimerList.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerInfo")]
    public class TimerInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        [DataMember(Name = "TimerList", EmitDefaultValue = false)]
        public TimerListInfoDto TimerList { get; set; }
    }

    /// <summary>
    /// Declares no members, so an instance serializes only as an empty element carrying this
    /// contract name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerItemInfoCollection")]
    public class TimerItemInfoCollectionDto
    {
    }

    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerItemInfo")]
    public class TimerItemInfoDto
    {
        [DataMember(Name = "TimerTriggerAndBreakInfo", EmitDefaultValue = false)]
        public TimerTriggerAndBreakInfoDto TimerTriggerAndBreakInfo { get; set; }

        [DataMember(Name = "TimerFunctionInfo", EmitDefaultValue = false)]
        public TimerFunctionInfoDto TimerFunctionInfo { get; set; }
    }

    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerListInfo")]
    public class TimerListInfoDto
    {
        [DataMember(Name = "Timers", EmitDefaultValue = false)]
        public List<TimerItemInfoDto> Timers { get; set; }

        /// <summary>
        /// Returns a holder whose Timers is an empty, non-null list. An empty list is not a default
        /// value, so it is still written as an empty Timers element, while a null list is omitted.
        /// The serializer does not call Default, so data read without a Timers element leaves
        /// Timers null.
        /// </summary>
        [NotNull]
        public static TimerListInfoDto Default()
        {
            return new TimerListInfoDto { Timers = new List<TimerItemInfoDto>() };
        }
    }

    /// <summary>
    /// Trigger settings come first, then close settings. Each side has a condition value plus a
    /// list of GraphicsVisibilityConditionInfoDto entries, and a null list is left out entirely.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "TimerTriggerAndBreakInfo")]
    public class TimerTriggerAndBreakInfoDto
    {
        [DataMember(Name = "TriggerCondition", EmitDefaultValue = false)]
        public TriggerConditionDto TriggerCondition { get; set; }

        [DataMember(Name = "TriggerBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto TriggerBitAddress { get; set; }

        [DataMember(Name = "TriggerWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto TriggerWordAddress { get; set; }

        [DataMember(Name = "TriggerMode", EmitDefaultValue = false)]
        public TriggerModeDto TriggerMode { get; set; }

        [DataMember(Name = "AutoReset", EmitDefaultValue = false)]
        public bool AutoReset { get; set; }

        [DataMember(Name = "TriggerConditionCollection", EmitDefaultValue = false)]
        public List<GraphicsVisibilityConditionInfoDto> TriggerConditionCollection { get; set; }

        [DataMember(Name = "CloseCondition", EmitDefaultValue = false)]
        public CloseConditionDto CloseCondition { get; set; }

        /// <summary>
        /// RepeatFrequency is a NumberInfoDto, and RepeatFrequencyConstantSelected is stored
        /// separately beside it; this class does not choose between them.
        /// </summary>
        [DataMember(Name = "RepeatFrequency", EmitDefaultValue = false)]
        public NumberInfoDto RepeatFrequency { get; set; }
        
        [DataMember(Name = "CloseConditionCollection", EmitDefaultValue = false)]
        public List<GraphicsVisibilityConditionInfoDto> CloseConditionCollection { get; set; }

        [DataMember(Name = "EnableHighSpeedTimer", EmitDefaultValue = false)]
        public bool EnableHighSpeedTimer { get; set; }

        /// <summary>
        /// ExecutionCycle and DelayExecutionCycle are plain ints with no range check here; a value
        /// of 0 is omitted on write and reads back as 0.
        /// </summary>
        [DataMember(Name = "ExecutionCycle", EmitDefaultValue = false)]
        public int ExecutionCycle { get; set; }

        [DataMember(Name = "IsDelay", EmitDefaultValue = false)]
        public bool IsDelay { get; set; }

        [DataMember(Name = "DelayExecutionCycle", EmitDefaultValue = false)]
        public int DelayExecutionCycle { get; set; }

        [DataMember(Name = "RepeatFrequencyConstantSelected", EmitDefaultValue = false)]
        public bool RepeatFrequencyConstantSelected { get; set; }

        /// <summary>
        /// IsStatusRegister and StatusRegisterAddress are stored independently, as with the other
        /// flag and address pairs.
        /// </summary>
        [DataMember(Name = "IsStatusRegister", EmitDefaultValue = false)]
        public bool IsStatusRegister { get; set; }

        [DataMember(Name = "StatusRegisterAddress", EmitDefaultValue = false)]
        public AddressInfoDto StatusRegisterAddress { get; set; }
    }
}
