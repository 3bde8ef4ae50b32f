/*
 * Holds the panel's project-wide settings as one DataContract object derived from
 * XmlFileModelBaseDto. These cover upload and download access, the power-on window and macro,
 * backlight dimming and power saving, screensaver behaviour, the clock source and address, buzzer
 * and sound outputs, data ordering and assorted display switches. Every member uses
 * EmitDefaultValue = false, so false, 0, null and Guid.Empty are left out of the XML and read back
 * as those same type defaults. For the int? members such as ScreensaverTime and ScrollBarWidth,
 * only null is skipped and a 0 is still written. Default() is the only method: it builds a fresh
 * instance with starting values and then adjusts the clock address.
 */
using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// The contract Name and Namespace, not the class name, fix the XML element name, so renaming
    /// the class keeps saved files readable but changing Name does not. DataContractSerializer
    /// writes members with no Order first, sorted alphabetically, then the Order 1 through Order 12
    /// groups, each sorted alphabetically. It expects that same sequence when reading. Giving an
    /// existing member a different Order or contract Name changes where its element must appear,
    /// and elements found out of place are not picked up.
    /// </summary>
    [DataContract(Name = "GlobalConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class GlobalConfigInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        ///     上载权限
        /// </summary>
        [DataMember(Name = "UploadIsEnabled", EmitDefaultValue = false)]
        public bool UploadIsEnabled { get; set; }

        /// <summary>
        ///     上载密码
        /// </summary>
        [DataMember(Name = "UploadPassword", EmitDefaultValue = false)]
        public string UploadPassword { get; set; }

        /// <summary>
        ///     反编译权限
        /// </summary>
        [DataMember(Name = "DecompileIsEnabled", EmitDefaultValue = false)]
        public bool DecompileIsEnabled { get; set; }

        /// <summary>
        ///     反编译密码
        /// </summary>
        [DataMember(Name = "DecompilePassword", EmitDefaultValue = false)]
        public string DecompilePassword { get; set; }

        /// <summary>
        ///     上电初始窗口FID
        /// </summary>
        [DataMember(Name = "InitWindow", EmitDefaultValue = false)]
        public Guid InitWindow { get; set; }

        /// <summary>
        ///     使能上电初始化宏
        /// </summary>
        [DataMember(Name = "InitMacroIsEnabled", EmitDefaultValue = false)]
        public bool InitMacroIsEnabled { get; set; }

        /// <summary>
        ///     上电初始化宏Id
        /// </summary>
        [DataMember(Name = "InitMacro", EmitDefaultValue = false)]
        public Guid InitMacro { get; set; }

        /// <summary>
        ///     背光降低屏幕亮度权限
        /// </summary>
        [DataMember(Name = "BacklitTurnDownIsEnabled", EmitDefaultValue = false)]
        public bool BacklitTurnDownIsEnabled { get; set; }

        /// <summary>
        ///     背光降低屏幕亮度比例
        /// </summary>
        [DataMember(Name = "BacklitTurnDownRatio", EmitDefaultValue = false)]
        public int BacklitTurnDownRatio { get; set; }

        /// <summary>
        ///     背光降低屏幕亮度时间（以秒为单位）
        /// </summary>
        [DataMember(Name = "BacklitTurnDownTime", EmitDefaultValue = false)]
        public int? BacklitTurnDownTime { get; set; }

        /// <summary>
        ///     背光节能模式权限
        /// </summary>
        [DataMember(Name = "BacklitConservationIsEnabled", EmitDefaultValue = false)]
        public bool BacklitConservationIsEnabled { get; set; }

        /// <summary>
        ///     背光节能模式时间（以分钟为单位）
        /// </summary>
        [DataMember(Name = "BacklitConservationTime", EmitDefaultValue = false)]
        public int? BacklitConservationTime { get; set; }

        /// <summary>
        /// 节能模式设置为自动亮度
        /// </summary>
        [DataMember(Name = "BacklitIsAutomatic", EmitDefaultValue = false)]
        public bool BacklitIsAutomatic { get; set; }

        /// <summary>
        ///     界面屏保权限
        /// </summary>
        [DataMember(Name = "ScreensaverIsEnabled", EmitDefaultValue = false)]
        public bool ScreensaverIsEnabled { get; set; }

        /// <summary>
        ///     界面屏保时间（以分钟为单位）
        /// </summary>
        [DataMember(Name = "ScreensaverTime", EmitDefaultValue = false)]
        public int? ScreensaverTime { get; set; }

        /// <summary>
        ///     用于设置屏保的窗口ID
        /// </summary>
        [DataMember(Name = "ScreensaverWindow", EmitDefaultValue = false)]
        public Guid ScreensaverWindow { get; set; }

        /// <summary>
        ///     解除屏保是否需要操作权限
        /// </summary>
        [DataMember(Name = "ScreensaverQuitPasswordIsEnabled", EmitDefaultValue = false)]
        public bool ScreensaverQuitPasswordIsEnabled { get; set; }

        /// <summary>
        /// 解除屏保的最低控制权限
        /// </summary>
        [DataMember(Name = "ScreensaverQuitPwdLevel", EmitDefaultValue = false)]
        public int ScreensaverQuitPwdLevel { get; set; }

        /// <summary>
        ///     退出屏保返回原窗口
        /// </summary>
        [DataMember(Name = "ReturnToOriginalScreenIsEnabled", EmitDefaultValue = false)]
        public bool ReturnToOriginalScreenIsEnabled { get; set; }

        /// <summary>
        ///     有报警未恢复不允许进入休眠模式
        /// </summary>
        [DataMember(Name = "ForbidToScreensaverWhenAlarmNotRecover", EmitDefaultValue = false)]
        public bool ForbidToScreensaverWhenAlarmNotRecover { get; set; }

        /// <summary>
        ///     有报警发生时退出休眠模式
        /// </summary>
        [DataMember(Name = "AutoExitScreensaverWhenAlarm", EmitDefaultValue = false)]
        public bool AutoExitScreensaverWhenAlarm { get; set; }

        /// <summary>
        /// 窗口一直显示，直到关闭
        /// </summary>
        [DataMember(Name = "AlwaysDisplayUntilClose", EmitDefaultValue = false)]
        public bool AlwaysDisplayUntilClose { get; set; }

        /// <summary>
        ///     时钟方式
        /// </summary>
        [DataMember(Name = "ClockSource", EmitDefaultValue = false)]
        public ClockSourceTypeDto ClockSource { get; set; }

        /// <summary>
        ///     系统时钟地址
        /// </summary>
        [DataMember(Name = "ClockAddress", EmitDefaultValue = false)]
        public AddressInfoDto ClockAddress { get; set; }

        /// <summary>
        ///     【蜂鸣器】功能是否启用
        /// </summary>
        [DataMember(Name = "BuzzerIsEnabled", EmitDefaultValue = false)]
        public bool BuzzerIsEnabled { get; set; }

        /// <summary>
        ///     【蜂鸣器】鸣响时长（以秒为单位）
        /// </summary>
        [DataMember(Name = "BuzzerTime", EmitDefaultValue = false)]
        public double BuzzerTime { get; set; }

        /// <summary>
        ///     【蜂鸣器】是否按位操作地址
        /// </summary>
        [DataMember(Name = "IsBuzzerReg", EmitDefaultValue = false)]
        public bool IsBuzzerReg { get; set; }

        /// <summary>
        ///     【蜂鸣器】操作地址
        /// </summary>
        [DataMember(Name = "BuzzerRegAddress", EmitDefaultValue = false)]
        public AddressInfoDto BuzzerRegAddress { get; set; }

        /// <summary>
        ///     【声音输出】功能是否启用
        /// </summary>
        [DataMember(Name = "SoundIsEnabled", EmitDefaultValue = false)]
        public bool SoundIsEnabled { get; set; }

        /// <summary>
        ///     上电播放
        /// </summary>
        [DataMember(Name = "AudioToPlay", EmitDefaultValue = false)]
        public Guid AudioToPlay { get; set; }

        /// <summary>
        ///     【声音输出】是否按位操作地址
        /// </summary>
        [DataMember(Name = "IsSoundReg", EmitDefaultValue = false)]
        public bool IsSoundReg { get; set; }

        /// <summary>
        /// 声音操作地址
        /// </summary>
        [DataMember(Name = "SoundRegAddress", EmitDefaultValue = false)]
        public AddressInfoDto SoundRegAddress { get; set; }

        /// <summary>
        ///     字节顺序
        /// </summary>
        [DataMember(Name = "ByteOrder", EmitDefaultValue = false)]
        public ByteOrderTypeDto ByteOrder { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(Name = "ScrollBarWidth", EmitDefaultValue = false)]
        public int? ScrollBarWidth { get; set; }

        /// <summary>
        /// 启动窗口video主页面
        /// </summary>
        [DataMember(Name = "HomeWindowId", EmitDefaultValue = false, Order = 1)]
        public Guid HomeWindowId { get; set; }


        #region PAD Info
        /// <summary>
        /// 下拉窗口FID
        /// </summary>
        [DataMember(Name = "DropDownWindowId", EmitDefaultValue = false, Order = 2)]
        public Guid DropDownWindowId { get; set; }


        /// <summary>
        /// 使用下拉窗口功能
        /// </summary>
        [DataMember(Name = "IsUseDropDownWindow", EmitDefaultValue = false, Order = 2)]
        public bool IsUseDropDownWindow { get; set; }

        /// <summary>
        /// 使用弹出设置窗口功能
        /// </summary>
        [DataMember(Name = "IsUseRightDownWindow", EmitDefaultValue = false, Order = 2)]
        public bool IsUseRightDownWindow { get; set; }

        /// <summary>
        /// 显示网络图标模式
        /// </summary>
        [DataMember(Name = "ShowNetworkIcon", EmitDefaultValue = false, Order = 2)] 
        public bool ShowNetworkIcon { get; set; }

        #endregion

        /// <summary>
        /// 字数
        /// </summary>
        [DataMember(Name = "WordOrder", EmitDefaultValue = false, Order = 3)]
        public int WordOrder { get; set; }

        /// <summary>
        /// 双字
        /// </summary>
        [DataMember(Name = "DWordOrder", EmitDefaultValue = false, Order = 3)]
        public int DWordOrder { get; set; }

        /// <summary>
        /// 浮点
        /// </summary>
        [DataMember(Name = "FloatOrder", EmitDefaultValue = false, Order = 3)]
        public int FloatOrder { get; set; }

        /// <summary>
        /// 四字
        /// </summary>
        [DataMember(Name = "QWordOrder", EmitDefaultValue = false, Order = 3)]
        public int QWordOrder { get; set; }

        /// <summary>
        /// 双精度浮点
        /// </summary>
        [DataMember(Name = "DoubleOrder", EmitDefaultValue = false, Order = 3)]
        public int DoubleOrder { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 3)]
        public int Version { get; set; }

        /// <summary>
        ///     下发权限
        /// </summary>
        [DataMember(Name = "DownloadIsEnabled", EmitDefaultValue = false, Order = 4)]
        public bool DownloadIsEnabled { get; set; }

        /// <summary>
        ///     下发密码
        /// </summary>
        [DataMember(Name = "DownloadPassword", EmitDefaultValue = false, Order = 4)]
        public string DownloadPassword { get; set; }

        /// <summary>
        /// 蜂鸣器模式
        /// </summary>
        [DataMember(Name = "IsBuzzGrade", EmitDefaultValue = false, Order = 5)]
        public bool IsBuzzGrade { get; set; }

        /// <summary>
        ///     字体库类型
        /// </summary>
        [DataMember(Name = "FontLibType", EmitDefaultValue = false, Order = 6)]
        public FontLibTypeDto FontLibType { get; set; }

        /// <summary>
        /// 禁用内部时钟
        /// </summary>
        [DataMember(Name = "DisableClock", EmitDefaultValue = false, Order = 7)]
        public bool DisableClock { get; set; }

        /// <summary>
        /// 使能禁用时钟
        /// </summary>
        [DataMember(Name = "IsEnableDisableClock", EmitDefaultValue = false, Order = 7)]
        public bool IsEnableDisableClock { get; set; }

        /// <summary>
        /// 允许背光降低和关闭模式声音输出
        /// </summary>
        [DataMember(Name = "IsEnableCloseBacklitAndTurnDown", EmitDefaultValue = false, Order = 8)]
        public bool IsEnableCloseBacklitAndTurnDown { get; set; }

        /// <summary>
        /// gif一直显示
        /// </summary>
        [DataMember(Name = "IsGifAlawysReplay", EmitDefaultValue = false, Order = 9)]
        public bool IsGifAlawysReplay { get; set; }

        /// <summary>
        /// 导航规则
        /// </summary>
        [DataMember(Name = "IsAlawysFocus", EmitDefaultValue = false, Order = 10)]
        public bool IsAlawysFocus { get; set; }

        /// <summary>
        /// 系统调试功能
        /// </summary>
        [DataMember(Name = "DeveloperIsEnable", EmitDefaultValue = false, Order = 11)]
        public bool DeveloperIsEnable { get; set; }

        /// <summary>
        /// 系统调试密码
        /// </summary>
        [DataMember(Name = "DeveloperPassword", EmitDefaultValue = false, Order = 11)]
        public string DeveloperPassword { get; set; }

        /// <summary>
        /// 触发定时下发
        /// </summary>
        [DataMember(Name = "IsAutoSyncTime", EmitDefaultValue = false, Order = 12)]
        public bool IsAutoSyncTime { get; set; }

        /// <summary>
        /// 是否允许滚屏
        /// </summary>
        [DataMember(Name = "IsShowAllRow", EmitDefaultValue = false)]
        public bool IsShowAllRow { get; set; }

        /// <summary>
        /// 显示键盘值
        /// </summary>
        [DataMember(Name = "IsShowKeyboardValue", EmitDefaultValue = false)]
        public bool IsShowKeyboardValue { get; set; }
        /// <summary>
        /// IsUsingHMICode has no summary. Default() sets it false, so it is omitted from the XML
        /// until it is turned on. It has no Order, so when written it falls in the first, unordered
        /// group alphabetically rather than after the Order 12 member.
        /// </summary>
        [DataMember(Name = "IsUsingHMICode", EmitDefaultValue = false)]
        public bool IsUsingHMICode { get; set; }
        /// <summary>
        /// HMICodePassword pairs with IsUsingHMICode, but Default() gives it a fixed non-empty
        /// string even while the switch is off. It is therefore written for any instance that
        /// starts from Default(), and it is read back whatever the switch holds.
        /// </summary>
        [DataMember(Name = "HMICodePassword", EmitDefaultValue = false)]
        public string HMICodePassword { get; set; }

        /// <summary>
        /// IsAntiAliasing is not set by Default(), so it starts false and appears in the XML only
        /// once something sets it true. Files without this element read back as false.
        /// </summary>
        [DataMember(Name = "IsAntiAliasing", EmitDefaultValue = false)]
        public bool IsAntiAliasing { get; set; }

         /// <summary>
         /// UseSelectedCursor also stays false from Default(). Like the other members without an
         /// Order, its place in the XML follows alphabetical sorting among the unordered members,
         /// not the order of declaration here.
         /// </summary>
         [DataMember(Name = "UseSelectedCursor", EmitDefaultValue = false)]
        public bool UseSelectedCursor { get; set; }

        /// <summary>
        ///     初始化信息
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public static GlobalConfigInfoDto Default()
        {
            // Only the listed members get starting values. The rest keep type defaults: Guid.Empty
            // for InitWindow, InitMacro, ScreensaverWindow, AudioToPlay, HomeWindowId and
            // DropDownWindowId; false for switches such as ScreensaverIsEnabled, DownloadIsEnabled
            // and InitMacroIsEnabled; 0 for WordOrder through DoubleOrder and Version; null for
            // DownloadPassword. Several values are set while their switch stays off, for example
            // ScreensaverTime 10 with ScreensaverIsEnabled false, so the value is already present
            // when the switch is turned on. BuzzerRegAddress and SoundRegAddress each come from a
            // separate GetBitAddress() call.
            var info = new GlobalConfigInfoDto
            {

                UploadIsEnabled = true,
                UploadPassword = "888888",

                DecompileIsEnabled = true,
                DecompilePassword = "888888",

                BacklitTurnDownIsEnabled = true,
                BacklitTurnDownTime = 3,

                BacklitConservationIsEnabled = true,
                BacklitConservationTime = 10,
                BacklitIsAutomatic = true,

                ScreensaverTime = 10,

                ScrollBarWidth = 20,

                BuzzerIsEnabled = true,
                IsBuzzGrade = false,
                BuzzerTime = 50,

                SoundIsEnabled = true,

                BuzzerRegAddress = AddressInfoDto.GetBitAddress(),
                SoundRegAddress = AddressInfoDto.GetBitAddress(),

                ClockAddress = AddressInfoDto.GetWordAddress(),
                FontLibType = FontLibTypeDto.Default,
                DisableClock = false,
                IsEnableDisableClock = true,

                IsGifAlawysReplay = false,
                IsAlawysFocus = false,

                DeveloperIsEnable = false,
                DeveloperPassword = "000000000",

                IsAutoSyncTime = false,
                IsShowAllRow =true,
                IsShowKeyboardValue = true,

                IsUsingHMICode = false,
                HMICodePassword = "123456"
            };
            // Runs after the initializer on the AddressInfoDto that GetWordAddress() returned,
            // raising its RegCount to 7. It depends on that call returning a non-null instance;
            // otherwise this line throws before the [NotNull] result is returned. It is the only
            // change made after construction.
            info.ClockAddress.RegCount = 7;
            return info;
        }
    }
}
