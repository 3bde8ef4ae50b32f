/*
 * Holds one PLC control entry's configuration as a flat set of properties: trigger address, macro,
 * backlight, sound, printing, bit-trigger and capture settings. It converts to and from
 * PLCControlInfoDto. Load rejects null and builds a new instance through LoadCore. LoadCore first
 * upgrades older DTO versions in place, writing into the caller's DTO, and then copies every
 * field, converting enums with FromDto. Nested addresses and trigger conditions go through their
 * own Load and Save methods and stay null when the source has none. Save builds a fresh DTO,
 * converts back with ToDto and stamps it as version 2, so reloading it skips every upgrade step.
 */
using System;
using System.Linq.Expressions;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMI;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// Serializable model whose settings for every control kind sit side by side; the interface
    /// sees the address and condition members through explicit implementations that narrow them to
    /// interface types.
    /// </summary>
    [Serializable]
    public class PLCControlModel : ModelBaseModel, IPLCControlModel
    {
        #region Properties

        #region Index: byte

        /// <summary>
        /// Copied unchanged from the DTO in both directions, so the byte range 0 to 255 holds.
        /// </summary>
        public byte Index { get; set; }

        #endregion

        #region ControlType: PLCControlType

        public PLCControlType ControlType { get; set; }

        #endregion

        #region TriggerAddress: AddressModel

        /// <summary>
        /// Stays null when the loaded DTO had no trigger address; Save then writes nothing for it.
        /// </summary>
        public AddressModel TriggerAddress { get; set; }

        #endregion

        #region IsValidOnOpenWindow: bool

        public bool IsValidOnOpenWindow { get; set; }

        #endregion

        #region EffectiveWindowsId: Guid

        public Guid EffectiveWindowsId { get; set; }

        #endregion

        #region MacroID: Guid

        public Guid MacroID { get; set; }

        #endregion

        #region ProcessMacroTriggerCondition: PLCTriggerConditionModel

        /// <summary>
        /// Null when the DTO carried no macro condition; both LoadCore and Save guard every trigger
        /// condition this way.
        /// </summary>
        public PLCTriggerConditionModel ProcessMacroTriggerCondition { get; set; }

        #endregion

        #region BGLightDisplayType: BGLightDisplay

        public BGLightDisplay BGLightDisplayType { get; set; }

        #endregion

        #region BGLightControlTriggerCondition: PLCTriggerConditionModel

        public PLCTriggerConditionModel BGLightControlTriggerCondition { get; set; }

        #endregion

        #region IsOpenBGLight: bool

        public bool IsOpenBGLight { get; set; }

        #endregion

        #region IsClearAddressWhenChangePage: bool

        public bool IsClearAddressWhenChangePage { get; set; }

        #endregion

        #region BuzzerTime: int

        public int BuzzerTime { get; set; }

        #endregion

        #region AudioID: Guid

        public Guid AudioID { get; set; }

        #endregion

        #region SelectedAudioType: AudioType

        public AudioType SelectedAudioType { get; set; }

        #endregion

        #region SoundControlTriggerCondition: PLCTriggerConditionModel

        public PLCTriggerConditionModel SoundControlTriggerCondition { get; set; }

        #endregion

        #region SelectedPrintWindowSource: PrintWindowSource

        public PrintWindowSource SelectedPrintWindowSource { get; set; }

        #endregion

        #region PrintAddress: AddressModel

        public AddressModel PrintAddress { get; set; }

        #endregion

        #region PrintWindowsId: Guid

        public Guid PrintWindowsId { get; set; }

        #endregion

        #region PrinterID: int

        public int PrinterID { get; set; }

        #endregion

        #region ZoomOutTime: float

        public float ZoomOutTime { get; set; }

        #endregion

        #region SelectedPrintPageType: PrintPageType

        public PrintPageType SelectedPrintPageType { get; set; }

        #endregion

        #region SelectedPrintDirection: PrintDirection

        public PrintDirection SelectedPrintDirection { get; set; }

        #endregion

        #region PrintScreenTriggerCondition: PLCTriggerConditionModel

        /// <summary>
        /// For DTOs older than version 1, LoadCore forces this condition's type to BitStatus before
        /// loading it. Any other condition values are kept.
        /// </summary>
        public PLCTriggerConditionModel PrintScreenTriggerCondition { get; set; }

        #endregion

        #region IsAutomaticpaper: bool

        public bool IsAutomaticpaper { get; set; }

        #endregion

        #region IsPrintText: bool

        public bool IsPrintText { get; set; }

        #endregion

        #region IsPrintWatch: bool

        public bool IsPrintWatch { get; set; }

        #endregion

        #region IsPrintChart: bool

        public bool IsPrintChart { get; set; }

        #endregion

        #region IsPrintAllBitmap: bool

        public bool IsPrintAllBitmap { get; set; }

        #endregion

        #region IsPrintAllVector: bool

        public bool IsPrintAllVector { get; set; }

        #endregion

        #region IsPrintBackgroud: bool

        public bool IsPrintBackgroud { get; set; }

        #endregion

        #region TriggerBitAddress: AddressModel

        /// <summary>
        /// For DTOs older than version 2, LoadCore replaces this with
        /// AddressInfoDto.GetBitAddress() before loading it. Any value stored in such a DTO is
        /// discarded.
        /// </summary>
        public AddressModel TriggerBitAddress { get; set; }

        #endregion

        #region TriggerMode: TriggerMode

        public TriggerMode TriggerMode { get; set; }

        #endregion

        #region AutoReset: bool

        public bool AutoReset { get; set; }

        #endregion

        #region ExtendedMemoryType: SwitchExtendedMemoryType

        public SwitchExtendedMemoryType ExtendedMemoryType { get; set; }

        #endregion

        #region CaptureWindowIdType: CaptureWindowIdType

        public CaptureWindowIdType CaptureWindowIdType { get; set; }

        #endregion

        #region CaptureWindowAddress: AddressModel

        /// <summary>
        /// Treated like TriggerBitAddress, but the version-2 upgrade and Save use
        /// AddressInfoDto.GetWordAddress() instead of the bit default.
        /// </summary>
        public AddressModel CaptureWindowAddress { get; set; }

        #endregion

        #region WindowId: Guid

        public Guid WindowId { get; set; }

        #endregion

        #endregion

        #region IPLCControlModel Members

        /// <summary>
        /// Returns the AddressModel itself typed as IWritableAddress, so a null property comes back
        /// as null.
        /// </summary>
        IWritableAddress IPLCControlModel.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        /// <summary>
        /// Explicit members expose the concrete condition model as its interface type; callers
        /// holding the interface cannot replace it.
        /// </summary>
        IPLCTriggerConditionModel IPLCControlModel.BGLightControlTriggerCondition
        {
            get { return BGLightControlTriggerCondition; }
        }

        IPLCTriggerConditionModel IPLCControlModel.ProcessMacroTriggerCondition
        {
            get { return ProcessMacroTriggerCondition; }
        }

        IPLCTriggerConditionModel IPLCControlModel.SoundControlTriggerCondition
        {
            get { return SoundControlTriggerCondition; }
        }

        /// <summary>
        /// Like TriggerAddress, this may be null unless LoadCore ran its version-2 upgrade.
        /// </summary>
        IWritableAddress IPLCControlModel.TriggerBitAddress
        {
            get { return TriggerBitAddress; }
        }

        IWritableAddress IPLCControlModel.CaptureWindowAddress
        {
            get { return CaptureWindowAddress; }
        }

        #endregion

        /// <summary>
        /// Factory entry point: the explicit null check gives callers an ArgumentNullException
        /// naming the parameter, rather than a failure inside LoadCore.
        /// </summary>
        [NotNull]
        public static PLCControlModel Load([NotNull]PLCControlInfoDto pLCControlInfoDto)
        {
            if (pLCControlInfoDto == null)
            {
                throw new ArgumentNullException("pLCControlInfoDto");
            }
            var model = new PLCControlModel();
            // LoadCore is private and assumes a non-null DTO, so only this guarded path reaches
            // it.
            model.LoadCore(pLCControlInfoDto);
            return model;
        }

        /// <summary>
        /// Upgrade steps must come before the copying below, because the copy reads the fields they
        /// rewrite. Note that the caller's DTO is changed as well.
        /// </summary>
        private void LoadCore(PLCControlInfoDto pLcControlInfoDto)
        {
            // Example: a version-0 DTO whose print-screen condition holds some other type gets
            // BitStatus here, and the loaded PrintScreenTriggerCondition then reflects BitStatus.
            if (pLcControlInfoDto.Version < 1)
            {
                if (pLcControlInfoDto.PrintScreenTriggerCondition != null)
                {
                    pLcControlInfoDto.PrintScreenTriggerCondition.Condition = PLCTriggerConditionTypeDto.BitStatus;
                }
            }

            // Runs for versions 0 and 1 alike, so a version-0 DTO passes through both upgrade
            // blocks in order.
            if (pLcControlInfoDto.Version < 2)
            {
                pLcControlInfoDto.TriggerBitAddress = AddressInfoDto.GetBitAddress();
                pLcControlInfoDto.CaptureWindowAddress = AddressInfoDto.GetWordAddress();
            }

            Index = pLcControlInfoDto.Index;
            // Each enum goes through FromDto here and back through ToDto in Save, so the two
            // conversions must stay paired.
            ControlType = pLcControlInfoDto.ControlType.FromDto();
            // Nested objects are loaded only when present; otherwise the property keeps its
            // default of null.
            if (pLcControlInfoDto.TriggerAddress != null)
            {
                TriggerAddress = AddressModel.Load(pLcControlInfoDto.TriggerAddress);
            }
            IsValidOnOpenWindow = pLcControlInfoDto.IsValidOnOpenWindow;
            EffectiveWindowsId = pLcControlInfoDto.EffectiveWindowsId;
            MacroID = pLcControlInfoDto.MacroID;
            if (pLcControlInfoDto.ProcessMacroTriggerCondition != null)
            {
                ProcessMacroTriggerCondition = PLCTriggerConditionModel.Load(pLcControlInfoDto.ProcessMacroTriggerCondition);
            }
            BGLightDisplayType = pLcControlInfoDto.BGLightDisplayType.FromDto();
            if (pLcControlInfoDto.BGLightControlTriggerCondition != null)
            {
                BGLightControlTriggerCondition = PLCTriggerConditionModel.Load(pLcControlInfoDto.BGLightControlTriggerCondition);
            }
            IsOpenBGLight = pLcControlInfoDto.IsOpenBGLight;
            IsClearAddressWhenChangePage = pLcControlInfoDto.IsClearAddressWhenChangePage;
            BuzzerTime = pLcControlInfoDto.BuzzerTime;
            AudioID = pLcControlInfoDto.AudioID;
            SelectedAudioType = pLcControlInfoDto.SelectedAudioType.FromDto();
            if (pLcControlInfoDto.SoundControlTriggerCondition != null)
            {
                SoundControlTriggerCondition = PLCTriggerConditionModel.Load(pLcControlInfoDto.SoundControlTriggerCondition);
            }
            SelectedPrintWindowSource = pLcControlInfoDto.SelectedPrintWindowSource.FromDto();
            if (pLcControlInfoDto.PrintAddress != null)
            {
                PrintAddress = AddressModel.Load(pLcControlInfoDto.PrintAddress);
            }
            PrintWindowsId = pLcControlInfoDto.PrintWindowsId;
            PrinterID = pLcControlInfoDto.PrinterID;
            ZoomOutTime = pLcControlInfoDto.ZoomOutTime;
            SelectedPrintPageType = pLcControlInfoDto.SelectedPrintPageType.FromDto();
            SelectedPrintDirection = pLcControlInfoDto.SelectedPrintDirection.FromDto();
            if (pLcControlInfoDto.PrintScreenTriggerCondition != null)
            {
                PrintScreenTriggerCondition = PLCTriggerConditionModel.Load(pLcControlInfoDto.PrintScreenTriggerCondition);
            }
            IsAutomaticpaper = pLcControlInfoDto.IsAutomaticpaper;
            IsPrintText = pLcControlInfoDto.IsPrintText;
            IsPrintWatch = pLcControlInfoDto.IsPrintWatch;
            IsPrintChart = pLcControlInfoDto.IsPrintChart;
            IsPrintAllBitmap = pLcControlInfoDto.IsPrintAllBitmap;
            IsPrintAllVector = pLcControlInfoDto.IsPrintAllVector;
            IsPrintBackgroud = pLcControlInfoDto.IsPrintBackgroud;
            // After a pre-version-2 upgrade this branch sees the default bit address written
            // above, so the property is filled from that default.
            if (pLcControlInfoDto.TriggerBitAddress != null)
            {
                TriggerBitAddress = AddressModel.Load(pLcControlInfoDto.TriggerBitAddress);
            }
            TriggerMode = pLcControlInfoDto.TriggerMode.FromDto();
            AutoReset = pLcControlInfoDto.AutoReset;
            // These two are assigned in the opposite order from their property declarations. Each
            // assignment is independent, so the order has no effect.
            CaptureWindowIdType = pLcControlInfoDto.CaptureWindowIdType.FromDto();
            ExtendedMemoryType = pLcControlInfoDto.ExtendedMemoryType.FromDto();
            if (pLcControlInfoDto.CaptureWindowAddress != null)
            {
                CaptureWindowAddress = AddressModel.Load(pLcControlInfoDto.CaptureWindowAddress);
            }
            WindowId = pLcControlInfoDto.WindowId;
        }

        /// <summary>
        /// Builds a new DTO on every call and never touches an earlier one, so saving twice yields
        /// two independent objects.
        /// </summary>
        [NotNull]
        public PLCControlInfoDto Save()
        {
            var pLCControlInfoDto = new PLCControlInfoDto
                                        {
                                            Index = Index,
                                            ControlType = ControlType.ToDto()
                                        };
            // When the model property is null, the DTO's field keeps whatever the DTO constructor
            // set.
            if (TriggerAddress != null)
            {
                // A nested DTO is created only if the constructor did not already supply one;
                // AddressModel.Save then writes into it.
                if (pLCControlInfoDto.TriggerAddress == null)
                {
                    pLCControlInfoDto.TriggerAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                TriggerAddress.Save(pLCControlInfoDto.TriggerAddress);
            }
            pLCControlInfoDto.IsValidOnOpenWindow = IsValidOnOpenWindow;
            pLCControlInfoDto.EffectiveWindowsId = EffectiveWindowsId;
            pLCControlInfoDto.MacroID = MacroID;
            // Same pattern for each trigger condition: create a PLCTriggerConditionInfoDto if
            // missing, then let the model fill it.
            if (ProcessMacroTriggerCondition != null)
            {
                if (pLCControlInfoDto.ProcessMacroTriggerCondition == null)
                {
                    pLCControlInfoDto.ProcessMacroTriggerCondition = new FenviDor.Models.HMI.PLCTriggerConditionInfoDto();
                }
                ProcessMacroTriggerCondition.Save(pLCControlInfoDto.ProcessMacroTriggerCondition);
            }
            // Enum values are converted one at a time between the nested objects, mirroring the
            // order LoadCore reads them.
            pLCControlInfoDto.BGLightDisplayType = BGLightDisplayType.ToDto();
            if (BGLightControlTriggerCondition != null)
            {
                if (pLCControlInfoDto.BGLightControlTriggerCondition == null)
                {
                    pLCControlInfoDto.BGLightControlTriggerCondition = new FenviDor.Models.HMI.PLCTriggerConditionInfoDto();
                }
                BGLightControlTriggerCondition.Save(pLCControlInfoDto.BGLightControlTriggerCondition);
            }
            pLCControlInfoDto.IsOpenBGLight = IsOpenBGLight;
            pLCControlInfoDto.IsClearAddressWhenChangePage = IsClearAddressWhenChangePage;
            pLCControlInfoDto.BuzzerTime = BuzzerTime;
            pLCControlInfoDto.AudioID = AudioID;
            pLCControlInfoDto.SelectedAudioType = SelectedAudioType.ToDto();
            if (SoundControlTriggerCondition != null)
            {
                if (pLCControlInfoDto.SoundControlTriggerCondition == null)
                {
                    pLCControlInfoDto.SoundControlTriggerCondition = new FenviDor.Models.HMI.PLCTriggerConditionInfoDto();
                }
                SoundControlTriggerCondition.Save(pLCControlInfoDto.SoundControlTriggerCondition);
            }
            pLCControlInfoDto.SelectedPrintWindowSource = SelectedPrintWindowSource.ToDto();
            if (PrintAddress != null)
            {
                if (pLCControlInfoDto.PrintAddress == null)
                {
                    pLCControlInfoDto.PrintAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                PrintAddress.Save(pLCControlInfoDto.PrintAddress);
            }
            pLCControlInfoDto.PrintWindowsId = PrintWindowsId;
            pLCControlInfoDto.PrinterID = PrinterID;
            pLCControlInfoDto.ZoomOutTime = ZoomOutTime;
            pLCControlInfoDto.SelectedPrintPageType = SelectedPrintPageType.ToDto();
            pLCControlInfoDto.SelectedPrintDirection = SelectedPrintDirection.ToDto();
            if (PrintScreenTriggerCondition != null)
            {
                if (pLCControlInfoDto.PrintScreenTriggerCondition == null)
                {
                    pLCControlInfoDto.PrintScreenTriggerCondition = new FenviDor.Models.HMI.PLCTriggerConditionInfoDto();
                }
                PrintScreenTriggerCondition.Save(pLCControlInfoDto.PrintScreenTriggerCondition);
            }
            pLCControlInfoDto.IsAutomaticpaper = IsAutomaticpaper;
            pLCControlInfoDto.IsPrintText = IsPrintText;
            pLCControlInfoDto.IsPrintWatch = IsPrintWatch;
            pLCControlInfoDto.IsPrintChart = IsPrintChart;
            pLCControlInfoDto.IsPrintAllBitmap = IsPrintAllBitmap;
            pLCControlInfoDto.IsPrintAllVector = IsPrintAllVector;
            pLCControlInfoDto.IsPrintBackgroud = IsPrintBackgroud;
            // Creates the missing DTO with the same GetBitAddress factory LoadCore uses for its
            // upgrade, so a saved entry starts from that default before being overwritten.
            if(TriggerBitAddress != null)
            {
                if (pLCControlInfoDto.TriggerBitAddress == null)
                {
                    pLCControlInfoDto.TriggerBitAddress = AddressInfoDto.GetBitAddress();
                }
                TriggerBitAddress.Save(pLCControlInfoDto.TriggerBitAddress);
            }
            pLCControlInfoDto.TriggerMode = TriggerMode.ToDto();
            pLCControlInfoDto.AutoReset = AutoReset;
            pLCControlInfoDto.CaptureWindowIdType = CaptureWindowIdType.ToDto();
            pLCControlInfoDto.ExtendedMemoryType = ExtendedMemoryType.ToDto();
            if (CaptureWindowAddress != null)
            {
                // Uses the word-address factory, matching the version-2 upgrade default in
                // LoadCore.
                if (pLCControlInfoDto.CaptureWindowAddress == null)
                {
                    pLCControlInfoDto.CaptureWindowAddress = AddressInfoDto.GetWordAddress();
                }
                CaptureWindowAddress.Save(pLCControlInfoDto.CaptureWindowAddress);
            }
            pLCControlInfoDto.WindowId = WindowId;
            // Stamping version 2 means a later LoadCore skips both upgrade blocks, so the saved
            // trigger-bit and capture addresses and the print-screen condition survive a save and
            // load round trip.
            pLCControlInfoDto.Version = 2;

            // The returned DTO is never null, matching the NotNull annotation on Save.
            return pLCControlInfoDto;
        }
    }
}
