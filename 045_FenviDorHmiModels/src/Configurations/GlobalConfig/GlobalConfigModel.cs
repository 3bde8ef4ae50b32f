/*
 * Holds project-wide HMI settings and moves them between a GlobalConfigInfoDto and plain
 * properties. Loading reads the DTO from a file, rewrites that DTO in place for each version
 * threshold it is below, and then copies every field into a new model. Save builds a fresh DTO
 * from the properties and stamps it with version 16, and the string overload writes that DTO to a
 * file. DropDownWindowId and ShowNetworkIcon are copied only while their feature flag is on, and
 * Load and Save test the same flags. The three address models are also exposed to
 * IGlobalConfigModel as IWritableAddress.
 */
using System;
using System.Xml.Serialization;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using Newtonsoft.Json;
using IGlobalConfigModel = FenviDor.Hmi.Configurations.GlobalConfig.IGlobalConfigModel;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
    /// <summary>
    /// Global config model
    /// </summary>
    [Serializable]
	public class GlobalConfigModel : ModelBaseModel, IGlobalConfigModel
    {
        /// <summary>
        /// Get real relative file name
        /// </summary>
        public string RelativeFileName
        {
            get
            {
                // The path is a fixed relative location with a backslash separator. It does not
                // depend on any property of the model.
                return "HMI\\System\\GlobalConfigInfo.cfg";
            }
        }

        ///<sumary>
        ///IsEnableUpload
        ///</sumary>
        ///<value>bool</value>
        public bool UploadIsEnabled { get; set; }
        /// <sumary>
        /// Upload password
        /// </sumary>
        /// <value>string</value>
        public string UploadPassword { get; set; }

        ///<sumary>
        ///IsEnableDownload
        ///</sumary>
        ///<value>bool</value>
        public bool DownloadIsEnabled { get; set; }
        ///<sumary>
        ///DownloadPassword
        ///</sumary>
        ///<value>string</value>
        public string DownloadPassword { get; set; }


        ///<sumary>
        ///DecompileIsEnabled
        ///</sumary>
        ///<value>bool</value>
        public bool DecompileIsEnabled { get; set; }
        /// <sumary>
        /// Decompile password
        /// </sumary>
        /// <value>string</value>
        public string DecompilePassword { get; set; }
        /// <summary>
        /// Init Window
        /// </summary>
        /// <value>Guid</value>
        public Guid InitWindow { get; set; }
        /// <sumary>
        /// IsEnableMacro
        /// </sumary>
        /// <value>bool</value>
        public bool InitMacroIsEnabled { get; set; }
        /// <sumary>
        /// Init Macro
        /// </sumary>
        /// <value>Guid</value>
        public Guid InitMacro { get; set; }
        /// <summary>
        /// HomeWindowId
        /// </summary>
        /// <value>Guid</value>
        public Guid HomeWindowId { get; set; }
        /// <summary>
        /// Use floatings
        /// </summary>
        /// <value>bool</value>
        public bool IsUseDropDownWindow { get; set; }
        /// <summary>
        /// Up the floating lid
        /// </summary>
        /// <value>Guid</value>
        public Guid DropDownWindowId { get; set; }
        /// <summary>
        /// Is the lower right corner of the floating windows
        /// </summary>
        /// <value>bool</value>
        public bool IsUseRightDownWindow { get; set; }
        /// <summary>
        /// Whether to display network icons
        /// </summary>
        /// <value>bool</value>
        public bool ShowNetworkIcon { get; set; }
        /// <summary>
        /// IsEnableReduceBut
        /// </summary>
        /// <value>bool</value>
        public bool BacklitTurnDownIsEnabled { get; set; }
        /// <summary>
        /// ReduceBut
        /// </summary>
        /// <value>int</value>
        public int BacklitTurnDownRatio { get; set; }
        /// <summary>
        /// Dim the time
        /// </summary>
        /// <value>int?</value>
        public int? BacklitTurnDownTime { get; set; }
        /// <summary>
        /// IsEnableBackConservation
        /// </summary>
        /// <value>bool</value>
        public bool BacklitConservationIsEnabled { get; set; }
        /// <summary>
        /// Backstop conservation time     
        /// </summary>
        /// <value>int?</value>
        public int? BacklitConservationTime { get; set; }
        /// <summary>
        /// IsBackFacetEnable
        /// </summary>
        /// <value>Boolean</value>
        public bool BacklitIsAutomatic { get; set; }


        /// <summary>
        /// IsEnableScreensaver
        /// </summary>
        /// <value>bool</value>
        public bool ScreensaverIsEnabled { get; set; }
        /// <summary>
        /// Screensaver timing
        /// </summary>
        /// <value>int?</value>
        public int? ScreensaverTime { get; set; }
        /// <summary>
        /// Screen Windows
        /// </summary>
        /// <value>Guid</value>
        public Guid ScreensaverWindow { get; set; }
        /// <summary>
        /// EnableScreensaverPassword
        /// </summary>
        /// <value>bool</value>
        public bool ScreensaverQuitPasswordIsEnabled { get; set; }
        /// <summary>
        /// Screensaver quit encryption level
        /// </summary>
        /// <value>int</value>
        public int ScreensaverQuitPwdLevel { get; set; }
        /// <summary>
        /// Whether enable the return to the original prescreen
        /// </summary>
        /// <value>bool</value>
        public bool ReturnToOriginalScreenIsEnabled { get; set; }
        /// <sumary>
        /// Whether to prohibit the use of the protector return to release the window alarm
        /// </sumary>
        /// <value>bool</value>
        public bool ForbidToScreensaverWhenAlarmNotRecover { get; set; }
        /// <sumary>
        /// Alarm automatic exit screensavers
        /// </sumary>
        /// <value>bool</value>
        public bool AutoExitScreensaverWhenAlarm { get; set; }
        /// <sumary>
        /// Alwaysly show
        /// </sumary>
        /// <value>bool</value>
        public bool AlwaysDisplayUntilClose { get; set; }

        /// <summary>
        /// Clock source
        /// </summary>
        /// <value>ClockSourceType</value>
        public ClockSourceType ClockSource { get; set; }

        /// <summary>
        /// Clock address
        /// </summary>
        /// <value>AddressModel</value>
        public AddressModel ClockAddress { get; set; }

        #region SoundSetting

        /// <sumary>
        /// Button whether to open the buzzer
        /// </sumary>
        /// <value>bool</value>
        public bool BuzzerIsEnabled { get; set; }

        /// <sumary>
        /// Buzzing time     
        /// </sumary>
        /// <value>double</value>
        public double BuzzerTime { get; set; }
        /// <sumary>
        /// Use the buzzer alarm
        /// </sumary>
        /// <value>bool</value>
        public bool IsBuzzerReg { get; set; }

        /// <sumary>
        /// Button alarm buzzer analog grade
        /// </sumary>
        /// <value>bool</value>
        public bool IsBuzzGrade { get; set; }

        /// <summary>
        /// Buzzer alarm address
        /// </summary>
        /// <value>AddressModel</value>
        public AddressModel BuzzerRegAddress { get; set; }

        #endregion SoundSetting

        #region SoundConfig

        /// <sumary>
        /// Button whether to open the voice 
        /// </sumary>
        /// <value>bool</value>
        public bool SoundIsEnabled { get; set; }

        /// <sumary>
        /// Button jump Pronunciation queue number
        /// </sumary>
        /// <value>Guid</value>
        public Guid AudioToPlay { get; set; }
        /// <sumary>
        /// Use voice alarm
        /// </sumary>
        /// <value>bool</value>
        public bool IsSoundReg { get; set; }

        /// <summary>
        /// Voice alarm address
        /// </summary>
        /// <value>AddressModel</value>
        public AddressModel SoundRegAddress { get; set; }

        #endregion SoundConfig

        /// <summary>
        /// Gets the font name by font lib type.
        /// </summary>
        /// <returns></returns>
        public string GetFontNameByFontLibType()
        {
            // Only HBATANG gets its own face; every other FontLibType value, including Default,
            // falls through to the second font name.
            if (this.FontLibType == FontLibType.HBATANG)
                return "Haansoft Batang";
            else
                return "Alibaba PuHuiTi";
        }
        
        /// <summary>
        /// ByteOrder
        /// </summary>
        /// <value>ByteOrderType</value>
        public ByteOrderType ByteOrder { get; set; }

        /// <summary>
        /// WordOrder
        /// </summary>
        /// <value>int</value>
        public int WordOrder { get; set; }

        /// <summary>
        /// DWordOrder
        /// </summary>
        /// <value>int</value>
        public int DWordOrder { get; set; }

        /// <summary>
        /// FloatOrder
        /// </summary>
        /// <value>int</value>
        public int FloatOrder { get; set; }

        /// <sumary>
        /// Scroll bar width
        /// </sumary>
        /// <value>int?</value>
        public int? ScrollBarWidth { get; set; }
        /// <summary>
        /// Font type
        /// </summary>
        /// <value>FontLibType</value>
        public FontLibType FontLibType { get; set; }
        /// <sumary>
        /// Prohibit the use of manufacturers clock
        /// </sumary>
        /// <value>bool</value>
        public bool DisableClock { get; set; }
        /// <sumary>
        /// Prohibit the clock setting
        /// </sumary>
        /// <value>bool</value>
        public bool IsEnableDisableClock { get; set;}
        /// <summary>
        /// Whether enable close the light immediately dim
        /// </summary>
        /// <value>bool</value>
        public bool IsEnableCloseBacklitAndTurnDown { get; set; }

        /// <summary>
        /// Whether to loop gif continuously
        /// </summary>
        /// <value>bool</value>
        public bool IsGifAlawysReplay { get; set; }

        /// <summary>
        /// Whether focus is always delayed
        /// </summary>
        /// <value>bool</value>
        public bool IsAlawysFocus { get; set; }

        /// <summary>
        /// Whether to open the developer password
        /// </summary>
        /// <value>bool</value>
        public bool DeveloperIsEnable { get; set; }

        /// <summary>
        /// Developer password
        /// </summary>
        /// <value>string</value>
        public string DeveloperPassword { get; set; }
        
        /// <summary>
        /// Whether automatic time synchronization
        /// </summary>
        /// <value>bool</value>
        public bool IsAutoSyncTime { get; set; }

        /// <summary>
        /// Whether to display all content DataTableColumn
        /// </summary>
        /// <value>bool</value>
        public bool IsShowAllRow { get; set; }

        /// <sumary>
        /// Whether to use the Virtual keyboard on
        /// </sumary>
        /// <value>bool</value>
        public bool IsShowKeyboardValue { get; set; }

        /// <sumary>
        /// Whether to enable antialiasing
        /// </sumary>
        /// <value>bool</value>
        public bool IsAntiAliasing { get; set; }

        /// <sumary>
        /// Whether to open the special password code
        /// </sumary>
        /// <value>bool</value>
        public bool IsUsingHMICode { get; set; }

        /// <summary>
        /// Special password code
        /// </summary>
        /// <value>string</value>
        public string HMICodePassword { get; set; }

        /// <summary>
        /// Whether to allow the use of the selection of resources Cursor
        /// </summary>
        /// <value>bool</value>
        public bool UseSelectedCursor { get; set; }


        #region IGlobalConfigModel Members

        /// <summary>
        /// These explicit interface members expose the address models as IWritableAddress to
        /// callers that hold the interface. Each one returns null when the matching address was
        /// missing from the loaded DTO and has not been set since.
        /// </summary>
        IWritableAddress IGlobalConfigModel.ClockAddress
        {
            get { return ClockAddress; }
        }

        IWritableAddress IGlobalConfigModel.BuzzerRegAddress
        {
            get { return BuzzerRegAddress; }
        }

        IWritableAddress IGlobalConfigModel.SoundRegAddress
        {
            get { return SoundRegAddress; }
        }

        #endregion IGlobalConfigModel Members

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>GlobalConfigModel</returns>
        [NotNull]
        public static GlobalConfigModel Load([NotNull]FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // DataContractSerializerHelper deserializes the file into a GlobalConfigInfoDto and
            // passes it to the DTO overload, so loading from a file and loading from a DTO share
            // the same upgrade and copy path.
            return Load(DataContractSerializerHelper.LoadDto<GlobalConfigInfoDto>(fileName));
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="globalConfigInfoDto">GlobalConfigInfoDto</param>
        /// <returns>GlobalConfigModel</returns>
        [NotNull]
        public static GlobalConfigModel Load([NotNull]GlobalConfigInfoDto globalConfigInfoDto)
        {
            if (globalConfigInfoDto == null)
            {
                throw new ArgumentNullException("globalConfigInfoDto");
            }
            // LoadCore fills a fresh model, so any property it leaves unassigned keeps its type
            // default. For example, DropDownWindowId stays Guid.Empty when the drop-down window is
            // off.
            var model = new GlobalConfigModel();
            model.LoadCore(globalConfigInfoDto);
            return model;
        }

        /// <summary>
        /// Works in two phases: it first rewrites fields of the given DTO for every version
        /// threshold the DTO is below, then copies the DTO into the properties. The caller's DTO
        /// object is changed by loading. The steps add up: a DTO at Version 9 skips every step up
        /// to the one for version 9, then runs the steps for 10, 12, 13, 15 and 16 in that order.
        /// </summary>
        private void LoadCore(GlobalConfigInfoDto globalConfigInfoDto)
        {
            if (globalConfigInfoDto == null)
            {
                throw new ArgumentNullException("globalConfigInfoDto");
            }

            // Files before version 1 stored only ByteOrder. The word, dword and float orders are
            // derived from it here: HighFirst maps to 1, 3, 3 and LowFirst maps to 0, 0, 0. Any other ByteOrder
            // value leaves the three orders as they were read.
            if (globalConfigInfoDto.Version < 1)
            {
                // The derived orders are written back into the DTO, not into properties. The later
                // copy into WordOrder, DWordOrder and FloatOrder then picks them up just like
                // values read from a newer file.
                switch (globalConfigInfoDto.ByteOrder)
                {
                    case ByteOrderTypeDto.HighFirst:
                        {
                            globalConfigInfoDto.WordOrder = 1;
                            globalConfigInfoDto.DWordOrder = 3;
                            globalConfigInfoDto.FloatOrder = 3;
                            break;
                        }
                    case ByteOrderTypeDto.LowFirst:
                        {
                            globalConfigInfoDto.WordOrder = 0;
                            globalConfigInfoDto.DWordOrder = 0;
                            globalConfigInfoDto.FloatOrder = 0;
                            break;
                        }
                }
            }
            if (globalConfigInfoDto.Version < 2)
            {
                // For files older than version 2, download is switched off and a fixed default
                // download password replaces whatever the DTO held.
                globalConfigInfoDto.DownloadIsEnabled = false;
                globalConfigInfoDto.DownloadPassword = "888888";
            }

            if (globalConfigInfoDto.Version < 4)
            {
                // Files before version 4 get the Default font library, which
                // GetFontNameByFontLibType maps to the second font name.
                globalConfigInfoDto.FontLibType = FontLibTypeDto.Default;
            }

            if (globalConfigInfoDto.Version < 5)
            {
                // This default is set before the version 15 payment step runs, so for files below
                // version 5 that step can still overwrite DisableClock.
                globalConfigInfoDto.DisableClock = false;
            }

            // Each step from here through version 10 switches off one setting for files older than
            // that version, so those files load with the feature disabled even if the DTO held
            // something else.
            if (globalConfigInfoDto.Version < 6)
            {
                globalConfigInfoDto.IsEnableCloseBacklitAndTurnDown = false;
            }

            if (globalConfigInfoDto.Version < 7)
            {
                globalConfigInfoDto.IsGifAlawysReplay = false;
            }

            if (globalConfigInfoDto.Version < 8)
            {
                globalConfigInfoDto.IsAlawysFocus = false;
            }

            if (globalConfigInfoDto.Version < 9)
            {
                globalConfigInfoDto.DeveloperIsEnable = false;
                globalConfigInfoDto.DeveloperPassword = "888888";
            }

            if (globalConfigInfoDto.Version < 10)
            {
                globalConfigInfoDto.IsAutoSyncTime = false;
            }

            // Unlike the steps around it, this one and the version 16 step switch a setting on.
            // Files before version 12 show all rows, and files before version 16 get
            // IsShowKeyboardValue set to true.
            if (globalConfigInfoDto.Version < 12)
            {
                globalConfigInfoDto.IsShowAllRow = true;
            }

            if (globalConfigInfoDto.Version < 13)
            {
                // Files older than version 13 start with the special code switched off and a fixed
                // default code value.
                globalConfigInfoDto.IsUsingHMICode = false;
                globalConfigInfoDto.HMICodePassword = "123456";
            }

            if (globalConfigInfoDto.Version < 15)
            {
                // For files before version 15, the clock flags are derived from stored payment
                // settings fetched through PaymentDAL. Loading such a file therefore needs that
                // data source to be readable.
                var paymentDt = DAL.PaymentDAL.GetPaymentManage();
                if (paymentDt.Rows.Count > 0)
                {
                    var paymentData = new Payment.PaymentDto();
                    // Only the first row is used. Its PaymentInfoDetail column is parsed as JSON
                    // into a PaymentDto.
                    paymentData = JsonConvert.DeserializeObject<Payment.PaymentDto>(paymentDt.Rows[0]["PaymentInfoDetail"].ToString());
                    // The two flags are set as opposites. Payment enabled gives DisableClock true
                    // and IsEnableDisableClock false; payment disabled gives DisableClock false
                    // and IsEnableDisableClock true.
                    globalConfigInfoDto.DisableClock = paymentData.IsEnablePayment;
                    globalConfigInfoDto.IsEnableDisableClock = !paymentData.IsEnablePayment;
                }
                else {
                    // With no payment row, IsEnableDisableClock becomes true and DisableClock
                    // keeps its current value, which is false for any file below version 5.
                    globalConfigInfoDto.IsEnableDisableClock = true;
                }
            }
            if (globalConfigInfoDto.Version < 16)
            {
                globalConfigInfoDto.IsShowKeyboardValue = true;
            }

            // Copying starts only after every upgrade step has run, so the properties receive the
            // upgraded values rather than the raw ones from the file.
            UploadIsEnabled = globalConfigInfoDto.UploadIsEnabled;
            UploadPassword = globalConfigInfoDto.UploadPassword;
            DecompileIsEnabled = globalConfigInfoDto.DecompileIsEnabled;
            DecompilePassword = globalConfigInfoDto.DecompilePassword;
            DeveloperPassword = globalConfigInfoDto.DeveloperPassword;
            DeveloperIsEnable = globalConfigInfoDto.DeveloperIsEnable;

            InitWindow = globalConfigInfoDto.InitWindow;
            HomeWindowId = globalConfigInfoDto.HomeWindowId;
            IsUseDropDownWindow = globalConfigInfoDto.IsUseDropDownWindow;
            // DropDownWindowId is read only while the drop-down window is in use; otherwise it
            // stays Guid.Empty. Save uses the same condition, so once the feature is off a stored
            // id is no longer written on the next save.
            if (IsUseDropDownWindow)
                DropDownWindowId = globalConfigInfoDto.DropDownWindowId;
            IsUseRightDownWindow = globalConfigInfoDto.IsUseRightDownWindow;
            // In the same way, ShowNetworkIcon is read only when IsUseRightDownWindow is true and
            // otherwise stays false. With that window off, the icon setting is not carried through
            // a load and save.
            if (IsUseRightDownWindow)
                ShowNetworkIcon = globalConfigInfoDto.ShowNetworkIcon;

            InitMacroIsEnabled = globalConfigInfoDto.InitMacroIsEnabled;
            InitMacro = globalConfigInfoDto.InitMacro;
            BacklitTurnDownIsEnabled = globalConfigInfoDto.BacklitTurnDownIsEnabled;
            BacklitTurnDownRatio = globalConfigInfoDto.BacklitTurnDownRatio;
            // The backlight and screensaver times are nullable ints copied as they are, so a null
            // in the file stays null through load and save.
            BacklitTurnDownTime = globalConfigInfoDto.BacklitTurnDownTime;
            BacklitConservationIsEnabled = globalConfigInfoDto.BacklitConservationIsEnabled;
            BacklitConservationTime = globalConfigInfoDto.BacklitConservationTime;
            BacklitIsAutomatic = globalConfigInfoDto.BacklitIsAutomatic;
            ScreensaverIsEnabled = globalConfigInfoDto.ScreensaverIsEnabled;
            ScreensaverTime = globalConfigInfoDto.ScreensaverTime;
            ScreensaverWindow = globalConfigInfoDto.ScreensaverWindow;
            ScreensaverQuitPasswordIsEnabled = globalConfigInfoDto.ScreensaverQuitPasswordIsEnabled;
            ScreensaverQuitPwdLevel = globalConfigInfoDto.ScreensaverQuitPwdLevel;
            ReturnToOriginalScreenIsEnabled = globalConfigInfoDto.ReturnToOriginalScreenIsEnabled;
            ForbidToScreensaverWhenAlarmNotRecover = globalConfigInfoDto.ForbidToScreensaverWhenAlarmNotRecover;
            AutoExitScreensaverWhenAlarm = globalConfigInfoDto.AutoExitScreensaverWhenAlarm;
            AlwaysDisplayUntilClose = globalConfigInfoDto.AlwaysDisplayUntilClose;

            // Enum fields go through FromDto conversions from their DTO types, as ByteOrder and
            // FontLibType do further down. The word, dword and float orders are plain integers
            // copied unchanged.
            ClockSource = globalConfigInfoDto.ClockSource.FromDto();
            // Each address is loaded only when the DTO contains one. Otherwise the property stays
            // null, and so does the matching IGlobalConfigModel getter.
            if (globalConfigInfoDto.ClockAddress != null)
            {
                ClockAddress = AddressModel.Load(globalConfigInfoDto.ClockAddress);
            }

            // Buzzer and voice are made mutually exclusive on load: when the DTO has both enabled,
            // the buzzer wins and sound is switched off. Save writes both flags as they stand, so
            // if both are set on the model they are stored together and only the next load settles
            // the conflict.
            if (globalConfigInfoDto.BuzzerIsEnabled && globalConfigInfoDto.SoundIsEnabled)
            {
                BuzzerIsEnabled = true;
                SoundIsEnabled = false;
            }
            else
            {
                BuzzerIsEnabled = globalConfigInfoDto.BuzzerIsEnabled;
                SoundIsEnabled = globalConfigInfoDto.SoundIsEnabled;
            }
            // BuzzerTime and the register settings are copied whatever BuzzerIsEnabled holds, so
            // they are kept while the buzzer is off.
            BuzzerTime = globalConfigInfoDto.BuzzerTime;
            IsBuzzerReg = globalConfigInfoDto.IsBuzzerReg;
            IsBuzzGrade = globalConfigInfoDto.IsBuzzGrade;
            if (globalConfigInfoDto.BuzzerRegAddress != null)
            {
                BuzzerRegAddress = AddressModel.Load(globalConfigInfoDto.BuzzerRegAddress);
            }
            AudioToPlay = globalConfigInfoDto.AudioToPlay;
            IsSoundReg = globalConfigInfoDto.IsSoundReg;
            if (globalConfigInfoDto.SoundRegAddress != null)
            {
                SoundRegAddress = AddressModel.Load(globalConfigInfoDto.SoundRegAddress);
            }

            ByteOrder = globalConfigInfoDto.ByteOrder.FromDto();
            ScrollBarWidth = globalConfigInfoDto.ScrollBarWidth;
            WordOrder = globalConfigInfoDto.WordOrder;
            DWordOrder = globalConfigInfoDto.DWordOrder;
            FloatOrder = globalConfigInfoDto.FloatOrder;
            DownloadIsEnabled = globalConfigInfoDto.DownloadIsEnabled;
            DownloadPassword = globalConfigInfoDto.DownloadPassword;
            FontLibType = globalConfigInfoDto.FontLibType.FromDto();
            DisableClock = globalConfigInfoDto.DisableClock;
            IsEnableDisableClock = globalConfigInfoDto.IsEnableDisableClock;
            IsEnableCloseBacklitAndTurnDown = globalConfigInfoDto.IsEnableCloseBacklitAndTurnDown;
            IsGifAlawysReplay = globalConfigInfoDto.IsGifAlawysReplay;
            IsAlawysFocus = globalConfigInfoDto.IsAlawysFocus;
            IsAutoSyncTime = globalConfigInfoDto.IsAutoSyncTime;
            IsShowAllRow = globalConfigInfoDto.IsShowAllRow;
            IsUsingHMICode = globalConfigInfoDto.IsUsingHMICode;
            HMICodePassword = globalConfigInfoDto.HMICodePassword;
            IsShowKeyboardValue = globalConfigInfoDto.IsShowKeyboardValue;
            IsAntiAliasing = globalConfigInfoDto.IsAntiAliasing;
            UseSelectedCursor = globalConfigInfoDto.UseSelectedCursor;
        }

        /// <summary>
        /// Save
        /// </summary>
        /// <returns>GlobalConfigInfoDto</returns>
        [NotNull]
        public GlobalConfigInfoDto Save()
        {
            // The initializer copies the plain fields. The conditional fields, the three addresses
            // and the buzzer, sound and ordering fields are set after it.
            var globalConfigInfoDto = new GlobalConfigInfoDto
                                          {
                                              UploadIsEnabled = UploadIsEnabled,
                                              DownloadPassword = DownloadPassword,
                                              DownloadIsEnabled = DownloadIsEnabled,
                                              UploadPassword = UploadPassword,
                                              DecompileIsEnabled = DecompileIsEnabled,
                                              DecompilePassword = DecompilePassword,
                                              DeveloperIsEnable = DeveloperIsEnable,
                                              DeveloperPassword = DeveloperPassword,
                                              InitWindow = InitWindow,
                                              HomeWindowId = HomeWindowId,
                                              IsUseDropDownWindow = IsUseDropDownWindow,
                                              InitMacroIsEnabled = InitMacroIsEnabled,
                                              InitMacro = InitMacro,
                                              BacklitTurnDownIsEnabled = BacklitTurnDownIsEnabled,
                                              BacklitTurnDownRatio = BacklitTurnDownRatio,
                                              BacklitTurnDownTime = BacklitTurnDownTime,
                                              BacklitConservationIsEnabled = BacklitConservationIsEnabled,
                                              BacklitConservationTime = BacklitConservationTime,
                                              BacklitIsAutomatic = BacklitIsAutomatic,
                                              ScreensaverIsEnabled = ScreensaverIsEnabled,
                                              ScreensaverTime = ScreensaverTime,
                                              ScreensaverWindow = ScreensaverWindow,
                                              ScreensaverQuitPasswordIsEnabled = ScreensaverQuitPasswordIsEnabled,
                                              ScreensaverQuitPwdLevel = ScreensaverQuitPwdLevel,
                                              ReturnToOriginalScreenIsEnabled = ReturnToOriginalScreenIsEnabled,
                                              ForbidToScreensaverWhenAlarmNotRecover = ForbidToScreensaverWhenAlarmNotRecover,
                                              AutoExitScreensaverWhenAlarm = AutoExitScreensaverWhenAlarm,
                                              AlwaysDisplayUntilClose = AlwaysDisplayUntilClose,
                                              ClockSource = ClockSource.ToDto(), 
                                              FontLibType = FontLibType.ToDto(),
                                              DisableClock  = DisableClock,
                                              IsEnableDisableClock = IsEnableDisableClock,
                                              IsEnableCloseBacklitAndTurnDown = IsEnableCloseBacklitAndTurnDown,
                                              IsGifAlawysReplay = IsGifAlawysReplay,
                                              IsAlawysFocus = IsAlawysFocus,
                                              IsShowAllRow = IsShowAllRow,
                                              IsAutoSyncTime = IsAutoSyncTime,
                                              IsUsingHMICode = IsUsingHMICode,
                                              HMICodePassword = HMICodePassword,
                                              IsShowKeyboardValue = IsShowKeyboardValue,
                                              IsAntiAliasing = IsAntiAliasing,
                                              UseSelectedCursor = UseSelectedCursor
                                          };
            // Matches the load rule: the drop-down window id is written only while that window is
            // in use.
            if (IsUseDropDownWindow)
                globalConfigInfoDto.DropDownWindowId = DropDownWindowId;
            // AddressModel.Save fills an existing AddressInfoDto, so one is created first when the
            // DTO has none. A null address leaves the DTO field at whatever the new DTO starts
            // with.
            if (ClockAddress != null)
            {
                if (globalConfigInfoDto.ClockAddress == null)
                {
                    globalConfigInfoDto.ClockAddress = new AddressInfoDto();
                }
                ClockAddress.Save(globalConfigInfoDto.ClockAddress);
            }

            globalConfigInfoDto.BuzzerIsEnabled = BuzzerIsEnabled;
            globalConfigInfoDto.BuzzerTime = BuzzerTime;
            globalConfigInfoDto.IsBuzzerReg = IsBuzzerReg;
            if (BuzzerRegAddress != null)
            {
                if (globalConfigInfoDto.BuzzerRegAddress == null)
                {
                    globalConfigInfoDto.BuzzerRegAddress = new AddressInfoDto();
                }
                BuzzerRegAddress.Save(globalConfigInfoDto.BuzzerRegAddress);
            }

            globalConfigInfoDto.SoundIsEnabled = SoundIsEnabled;
            globalConfigInfoDto.AudioToPlay = AudioToPlay;
            globalConfigInfoDto.IsSoundReg = IsSoundReg;
            if (SoundRegAddress != null)
            {
                if (globalConfigInfoDto.SoundRegAddress == null)
                {
                    globalConfigInfoDto.SoundRegAddress = new AddressInfoDto();
                }
                SoundRegAddress.Save(globalConfigInfoDto.SoundRegAddress);
            }

            // ByteOrder is written through ToDto, and the three order integers are written beside
            // it. A saved file therefore carries explicit orders, and the version 1 derivation no
            // longer applies when it is loaded.
            globalConfigInfoDto.ByteOrder = ByteOrder.ToDto();
            globalConfigInfoDto.ScrollBarWidth = ScrollBarWidth;
            globalConfigInfoDto.WordOrder = WordOrder;
            globalConfigInfoDto.DWordOrder = DWordOrder;
            globalConfigInfoDto.FloatOrder = FloatOrder;
            globalConfigInfoDto.IsBuzzGrade = IsBuzzGrade;
            globalConfigInfoDto.IsUseRightDownWindow = IsUseRightDownWindow;
            // ShowNetworkIcon is written only when IsUseRightDownWindow is true, matching the load
            // rule.
            if (IsUseRightDownWindow)
                globalConfigInfoDto.ShowNetworkIcon = ShowNetworkIcon;

            // Stamping version 16 marks the DTO as current, so every upgrade step is skipped when
            // it is loaded again, including the payment lookup. For example, a version 3 file that
            // is loaded and saved receives the font, clock and default password values once, and
            // they are not applied again on the next load.
            globalConfigInfoDto.Version = 16;
            return globalConfigInfoDto;
        }

        /// <sumary>
        /// Save
        /// </sumary>
        /// <param name="fileName">FileName</param>
        public void Save(string fileName)
        {
            // Builds the DTO with Save() and writes it with DataContractSerializerHelper.
            // Load(FileName) reads the result back through the same helper.
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }

    }
}
