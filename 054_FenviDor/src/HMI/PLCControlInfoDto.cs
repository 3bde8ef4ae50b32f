/*
 * Serializable settings for one PLC control entry, held as a flat set of properties. Several
 * members share the AddressInfoDto and PLCTriggerConditionInfoDto types. Every member sets
 * EmitDefaultValue false, so a false flag, a zero number, Guid.Empty, a null object or an enum at
 * its zero value is left out of the output and reads back as that default. Members without an
 * Order are written first, alphabetically by data member name. The Order 1 members follow, again
 * alphabetically.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using TriggerModeDto = FenviDor.Models.HMI.TriggerModeDto;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "PLCControlInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class PLCControlInfoDto
    {
        /// <summary>
        /// A byte index covers 0 to 255. Index 0 is the default and is not written.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.Index, EmitDefaultValue = false)]
        public byte Index { get; set; }

        [DataMember(Name = Name.PLCControlInfo.ControlType, EmitDefaultValue = false)]
        public PLCControlTypeDto ControlType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.TriggerAddress, EmitDefaultValue = false)]
        public AddressInfoDto TriggerAddress { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsValidOnOpenWindow, EmitDefaultValue = false)]
        public bool IsValidOnOpenWindow { get; set; }

        /// <summary>
        /// Guid.Empty is the default and is omitted, here and for every other Guid member below.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.EffectiveWindowsId, EmitDefaultValue = false)]
        public Guid EffectiveWindowsId { get; set; }

        [DataMember(Name = Name.PLCControlInfo.MacroID, EmitDefaultValue = false)]
        public Guid MacroID { get; set; }

        /// <summary>
        /// Each of the four PLCTriggerConditionInfoDto members is a separate object. A null one is
        /// omitted rather than written as an empty element.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.ProcessMacroTriggerCondition, EmitDefaultValue = false)]
        public PLCTriggerConditionInfoDto ProcessMacroTriggerCondition { get; set; }

        [DataMember(Name = Name.PLCControlInfo.BGLightDisplayType, EmitDefaultValue = false)]
        public BGLightDisplayDto BGLightDisplayType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.BGLightControlTriggerCondition, EmitDefaultValue = false)]
        public PLCTriggerConditionInfoDto BGLightControlTriggerCondition { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsOpenBGLight, EmitDefaultValue = false)]
        public bool IsOpenBGLight { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsClearAddressWhenChangePage, EmitDefaultValue = false)]
        public bool IsClearAddressWhenChangePage { get; set; }

        /// <summary>
        /// A BuzzerTime of 0 is omitted, so zero and never-set read back the same.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.BuzzerTime, EmitDefaultValue = false)]
        public int BuzzerTime { get; set; }

        [DataMember(Name = Name.PLCControlInfo.AudioID, EmitDefaultValue = false)]
        public Guid AudioID { get; set; }

        [DataMember(Name = Name.PLCControlInfo.SelectedAudioType, EmitDefaultValue = false)]
        public AudioTypeDto SelectedAudioType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.SoundControlTriggerCondition, EmitDefaultValue = false)]
        public PLCTriggerConditionInfoDto SoundControlTriggerCondition { get; set; }

        [DataMember(Name = Name.PLCControlInfo.SelectedPrintWindowSource, EmitDefaultValue = false)]
        public PrintWindowSourceDto SelectedPrintWindowSource { get; set; }

        [DataMember(Name = Name.PLCControlInfo.PrintAddress, EmitDefaultValue = false)]
        public AddressInfoDto PrintAddress { get; set; }

        [DataMember(Name = Name.PLCControlInfo.PrintWindowsId, EmitDefaultValue = false)]
        public Guid PrintWindowsId { get; set; }

        [DataMember(Name = Name.PLCControlInfo.PrinterID, EmitDefaultValue = false)]
        public int PrinterID { get; set; }

        /// <summary>
        /// Only a float of exactly 0 is omitted. Any nonzero value, however small, is written.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.ZoomOutTime, EmitDefaultValue = false)]
        public float ZoomOutTime { get; set; }

        [DataMember(Name = Name.PLCControlInfo.SelectedPrintPageType, EmitDefaultValue = false)]
        public PrintPageTypeDto SelectedPrintPageType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.SelectedPrintDirection, EmitDefaultValue = false)]
        public PrintDirectionDto SelectedPrintDirection { get; set; }

        [DataMember(Name = Name.PLCControlInfo.PrintScreenTriggerCondition, EmitDefaultValue = false)]
        public PLCTriggerConditionInfoDto PrintScreenTriggerCondition { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsAutomaticpaper, EmitDefaultValue = false)]
        public bool IsAutomaticpaper { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintText, EmitDefaultValue = false)]
        public bool IsPrintText { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintWatch, EmitDefaultValue = false)]
        public bool IsPrintWatch { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintChart, EmitDefaultValue = false)]
        public bool IsPrintChart { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintAllBitmap, EmitDefaultValue = false)]
        public bool IsPrintAllBitmap { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintAllVector, EmitDefaultValue = false)]
        public bool IsPrintAllVector { get; set; }

        [DataMember(Name = Name.PLCControlInfo.IsPrintBackgroud, EmitDefaultValue = false)]
        public bool IsPrintBackgroud { get; set; }

        /// <summary>
        /// From here on, Order = 1 places members after all unordered ones, sorted by name among
        /// themselves. DataContractSerializer reads elements in that order, so an element out of
        /// place is not matched to its member.
        /// </summary>
        [DataMember(Name = Name.PLCControlInfo.TriggerBitAddress, EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto TriggerBitAddress { get; set; }

        [DataMember(Name = Name.PLCControlInfo.TriggerMode, EmitDefaultValue = false, Order = 1)]
        public TriggerModeDto TriggerMode { get; set; }

        [DataMember(Name = Name.PLCControlInfo.AutoReset, EmitDefaultValue = false, Order = 1)]
        public bool AutoReset { get; set; }

        [DataMember(Name = Name.PLCControlInfo.ExtendedMemoryType, EmitDefaultValue = false, Order = 1)]
        public SwitchExtendedMemoryTypeDto ExtendedMemoryType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.CaptureWindowIdType, EmitDefaultValue = false, Order = 1)]
        public CaptureWindowIdTypeDto CaptureWindowIdType { get; set; }

        [DataMember(Name = Name.PLCControlInfo.CaptureWindowAddress, EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto CaptureWindowAddress { get; set; }

        [DataMember(Name = Name.PLCControlInfo.WindowId, EmitDefaultValue = false, Order = 1)]
        public Guid WindowId { get; set; }
        /// <summary>
        /// Version takes its name constant from the Shared group rather than from PLCControlInfo. A
        /// version of 0 is not written.
        /// </summary>
        [DataMember(Name = Name.Shared.Version, EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
