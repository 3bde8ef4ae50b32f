namespace FenviDor.Model
{
    /// <summary>
    /// Data member names of the project file, grouped by contract; each is the same text as its own
    /// name.
    /// </summary>
    public static class Name
    {
        public static class HMIWindowAction
        {
            public const string ActionType = "ActionType";
            public const string BitAddress = "BitAddress";
            public const string BitStage = "BitStage";
            public const string ExecuteType = "ExecuteType";
            public const string Index = "Index";
            public const string MacroId = "MacroId";
            public const string SwitchPage = "SwitchPage";
            public const string SwitchPageType = "SwitchPageType";
            public const string WordAddress = "WordAddress";
            public const string WordAddressConstant = "WordAddressConstant";
        }

        public static class HMIWindowBackground
        {
            public const string BackgroundColor = "BackgroundColor";
            public const string BackgroundFillMode = "BackgroundFillMode";
            public const string ForegroundColor = "ForegroundColor";
            public const string GradientMode = "GradientMode";
            public const string GradientOrientation = "GradientOrientation";
            public const string Image = "Image";
            public const string ImageDescription = "ImageDescription";
            public const string ImageId = "ImageId";
            public const string ImageSourceType = "ImageSourceType";
            public const string IsAutoFit = "IsAutoFit";
            public const string Opacity = "Opacity";
            public const string StatusId = "StatusId";
            public const string Texture = "Texture";
        }

        public static class HMIWindowBorder
        {
            public const string BorderColor = "BorderColor";
            public const string BorderThickness = "BorderThickness";
        }

        public static class LanguageTextInfo
        {
            public const string LanguageTextInfos = "LanguageTextInfos";
        }

        public static class PLCControlConfigInfo
        {
            public const string PLCControlInfos = "PLCControlInfos";
        }

        public static class PLCControlInfo
        {
            public const string AudioID = "AudioID";
            public const string AutoReset = "AutoReset";
            public const string BGLightControlTriggerCondition = "BGLightControlTriggerCondition";
            public const string BGLightDisplayType = "BGLightDisplayType";
            public const string BuzzerTime = "BuzzerTime";
            public const string CaptureWindowAddress = "CaptureWindowAddress";
            public const string CaptureWindowIdType = "CaptureWindowIdType";
            public const string ControlType = "ControlType";
            public const string EffectiveWindowsId = "EffectiveWindowsId";
            public const string ExtendedMemoryType = "ExtendedMemoryType";
            public const string Index = "Index";
            public const string IsAutomaticpaper = "IsAutomaticpaper";
            public const string IsClearAddressWhenChangePage = "IsClearAddressWhenChangePage";
            public const string IsOpenBGLight = "IsOpenBGLight";
            public const string IsPrintAllBitmap = "IsPrintAllBitmap";
            public const string IsPrintAllVector = "IsPrintAllVector";
            public const string IsPrintBackgroud = "IsPrintBackgroud";
            public const string IsPrintChart = "IsPrintChart";
            public const string IsPrintText = "IsPrintText";
            public const string IsPrintWatch = "IsPrintWatch";
            public const string IsValidOnOpenWindow = "IsValidOnOpenWindow";
            public const string MacroID = "MacroID";
            public const string PrintAddress = "PrintAddress";
            public const string PrintScreenTriggerCondition = "PrintScreenTriggerCondition";
            public const string PrintWindowsId = "PrintWindowsId";
            public const string PrinterID = "PrinterID";
            public const string ProcessMacroTriggerCondition = "ProcessMacroTriggerCondition";
            public const string SelectedAudioType = "SelectedAudioType";
            public const string SelectedPrintDirection = "SelectedPrintDirection";
            public const string SelectedPrintPageType = "SelectedPrintPageType";
            public const string SelectedPrintWindowSource = "SelectedPrintWindowSource";
            public const string SoundControlTriggerCondition = "SoundControlTriggerCondition";
            public const string TriggerAddress = "TriggerAddress";
            public const string TriggerBitAddress = "TriggerBitAddress";
            public const string TriggerMode = "TriggerMode";
            public const string WindowId = "WindowId";
            public const string ZoomOutTime = "ZoomOutTime";
        }

        public static class PlanTaskInfo
        {
            public const string AtEndExcuteInfo = "AtEndExcuteInfo";
            public const string AtStartExcuteInfo = "AtStartExcuteInfo";
            public const string EnableAddress = "EnableAddress";
            public const string EndDays = "EndDays";
            public const string EndTime = "EndTime";
            public const string IsEnableControl = "IsEnableControl";
            public const string IsSetEndTime = "IsSetEndTime";
            public const string Model = "Model";
            public const string StartAddress = "StartAddress";
            public const string StartDays = "StartDays";
            public const string StartTime = "StartTime";
        }

        public static class SelectedLanguageInfo
        {
            public const string IsSelected = "IsSelected";
            public const string LanguageSN = "LanguageSN";
            public const string Order = "Order";
        }

        public static class Shared
        {
            public const string Description = "Description";
            public const string Version = "Version";
        }

        public static class TextLibConfigInfo
        {
            public const string IsDisplayAll = "IsDisplayAll";
            public const string IsExpandAll = "IsExpandAll";
            public const string SelectedLanguageInfos = "SelectedLanguageInfos";
            public const string TextItemInfos = "TextItemInfos";
        }

        public static class TextStatusInfo
        {
            public const string SN = "SN";
        }

        public static class UserInfo
        {
            public const string Level = "Level";
            public const string Password = "Password";
            public const string UserLevelInfos = "UserLevelInfos";
            public const string UserPermissionInfos = "UserPermissionInfos";
        }

        public static class UserPermissionConfigInfo
        {
            public const string CommandOperationAddress = "CommandOperationAddress";
            public const string EnableCommandOperation = "EnableCommandOperation";
            public const string PasswordWithoutEncode = "PasswordWithoutEncode";
        }

        public static class UserPermissionDescriptionInfo
        {
            public const string SN = "SN";
        }

        public static class VideoOutputInfo
        {
            public const string ChannelSwitchControl = "ChannelSwitchControl";
            public const string CompressedType = "CompressedType";
            public const string IsChannelSwitchControl = "IsChannelSwitchControl";
            public const string IsRegisterControl = "IsRegisterControl";
            public const string IsUseVideoOutput = "IsUseVideoOutput";
            public const string MonitoringSystem = "MonitoringSystem";
            public const string PortFixed = "PortFixed";
            public const string PortRegister = "PortRegister";
            public const string PortType = "PortType";
            public const string RegisterControl = "RegisterControl";
            public const string StartAndStop = "StartAndStop";
            public const string VideoSource = "VideoSource";
        }
    }
}
