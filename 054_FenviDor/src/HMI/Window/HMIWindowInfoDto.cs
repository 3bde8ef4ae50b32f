/*
 * Describes one HMI window as a data contract on top of the graphics container it inherits. It
 * holds the window's identity, size, popup placement and chrome, security levels, three
 * cascaded-window Guids, background, border, actions, timers, data transmission, effects and
 * rotation. DataContractSerializer writes base members first, then members without Order, then the
 * Order 1, 2 and 3 groups, alphabetically within each. It reads elements in that same sequence, so
 * moving a member to another group can make it be skipped in files written earlier. Every member
 * here sets EmitDefaultValue to false, so false, 0, Guid.Empty, zero-valued enums and null are
 * left out of the XML and read back as those defaults.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;

using System.Runtime.Serialization;

namespace FenviDor.HMI.Window
{
    // 如果要添加新的Version可选择，不修改Version，为同级属性则添加Order参数，继续加1
    /// <summary>
    /// HMI窗口信息DTO类。
    /// </summary>
    [DataContract(Name = "HMIWindowInfo", Namespace = DataContractConstants.Namespace)]
    public class HMIWindowInfoDto : RootGraphicsContainerBaseDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置窗口对象的类型。
        /// </summary>
        [DataMember(Name = nameof(Type), EmitDefaultValue = false)]
        public HMIWindowTypeDto Type { get; set; }

        /// <summary>
        /// 获取或设置窗口的Id模式。
        /// </summary>
        [DataMember(Name = nameof(IdPattern), EmitDefaultValue = false)]
        public HMIWindowIdPatternDto IdPattern { get; set; }

        /// <summary>
        /// 获取或设置窗口对象的Id。
        /// </summary>
        [DataMember(Name = nameof(Id), EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// 获取或设置窗口对象的名称。
        /// </summary>
        [DataMember(Name = nameof(Name), EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置窗口对象的宽度。
        /// </summary>
        [DataMember(Name = nameof(Width), EmitDefaultValue = false)]
        public int Width { get; set; }

        /// <summary>
        /// 获取或设置窗口对象的高度。
        /// </summary>
        [DataMember(Name = nameof(Height), EmitDefaultValue = false)]
        public int Height { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示窗口对象是否是弹出窗口。
        /// </summary>
        [DataMember(Name = nameof(IsPopup), EmitDefaultValue = false)]
        public bool IsPopup { get; set; }

        /// <summary>
        /// 获取或设置弹出窗口的位置。
        /// </summary>
        [DataMember(Name = nameof(PopupPosition), EmitDefaultValue = false)]
        public HMIWindowPopupPositionDto PopupPosition { get; set; }

        /// <summary>
        /// 获取或设置弹出窗口的X坐标。
        /// </summary>
        [DataMember(Name = nameof(PopupX), EmitDefaultValue = false)]
        public int PopupX { get; set; }

        /// <summary>
        /// 获取或设置弹出窗口的Y坐标。
        /// </summary>
        [DataMember(Name = nameof(PopupY), EmitDefaultValue = false)]
        public int PopupY { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示弹出窗口是否显示标题栏。
        /// </summary>
        [DataMember(Name = nameof(ShowTitleBar), EmitDefaultValue = false)]
        public bool ShowTitleBar { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示弹出窗口是否显示关闭按钮。
        /// </summary>
        [DataMember(Name = nameof(ShowCloseButton), EmitDefaultValue = false)]
        public bool ShowCloseButton { get; set; }

        /// <summary>
        /// 获取或设置窗口对象是否是独占窗口。
        /// </summary>
        [DataMember(Name = nameof(IsMonopolistic), EmitDefaultValue = false)]
        public bool IsMonopolistic { get; set; }

        /// <summary>
        /// 获取或设置窗口的标题设置信息。
        /// </summary>
        [DataMember(Name = nameof(TitleSettingInfo), EmitDefaultValue = false)]
        public TitleSettingInfoDto TitleSettingInfo { get; set; }

        /// <summary>
        /// 获取或设置窗口的安全等级。
        /// </summary>
        [DataMember(Name = nameof(SecurityLevel), EmitDefaultValue = false)]
        public int SecurityLevel { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值指示窗口对象是否切换安全等级。
        /// </summary>
        [DataMember(Name = nameof(SwitchSecurityLevel), EmitDefaultValue = false)]
        public bool SwitchSecurityLevel { get; set; }

        /// <summary>
        /// 获取或设置窗口的新安全等级。
        /// </summary>
        [DataMember(Name = nameof(NewSecurityLevel), EmitDefaultValue = false)]
        public int NewSecurityLevel { get; set; }

        /// <summary>
        /// 获取或设置窗口对象背后叠加的窗口。
        /// </summary>
        [DataMember(Name = nameof(BottomCascadedWindow), EmitDefaultValue = false)]
        public Guid BottomCascadedWindow { get; set; }

        /// <summary>
        /// 获取或设置窗口对象中间叠加的窗口。
        /// </summary>
        [DataMember(Name = nameof(MiddleCascadedWindow), EmitDefaultValue = false)]
        public Guid MiddleCascadedWindow { get; set; }

        /// <summary>
        /// 获取或设置窗口对象顶部叠加的窗口。
        /// </summary>
        [DataMember(Name = nameof(TopCascadedWindow), EmitDefaultValue = false)]
        public Guid TopCascadedWindow { get; set; }

        /// <summary>
        /// 获取或设置窗口的背景属性。
        /// </summary>
        [DataMember(Name = nameof(WindowBackground), EmitDefaultValue = false)]
        public HMIWindowBackgroundDto WindowBackground { get; set; }

        /// <summary>
        /// 获取或设置窗口的外边框属性。
        /// </summary>
        [DataMember(Name = nameof(WindowBorder), EmitDefaultValue = false)]
        public HMIWindowBorderDto WindowBorder { get; set; }

        /// <summary>
        /// 获取或设置窗口的动作。
        /// </summary>
        [DataMember(Name = nameof(Actions), EmitDefaultValue = false)]
        public List<HMIWindowActionDto> Actions { get; set; }

        /// <summary>
        /// The XML element name is a literal equal to the property name, so renaming the property
        /// leaves the stored element name unchanged. Deserialization never calls Default. A file
        /// without a TimerList element therefore yields a null TimerList, even though windows
        /// created through Default always have one. Code reading a loaded window must allow for
        /// that null.
        /// </summary>
        [DataMember(Name = "TimerList", EmitDefaultValue = false)]
        public TimerListInfoDto TimerList { get; set; }

        /// <summary>
        /// Same pattern as TimerList: the literal fixes the element name. A file lacking this
        /// element leaves the property null rather than holding
        /// DataTransmissionListInfoDto.Default(), so loaded windows may need a null check here.
        /// </summary>
        [DataMember(Name = "DataTransmissionListInfo", EmitDefaultValue = false)]
        public DataTransmissionListInfoDto DataTransmissionListInfo { get; set; }

        /// <summary>
        /// 获取或设置是否使用自定义的Description
        /// </summary>
        [DataMember(Name = nameof(UseCustomDescription), EmitDefaultValue = false)]
        public bool UseCustomDescription { get; set; }

        /// <summary>
        /// 获取或设置是否可打印。
        /// </summary>
        [DataMember(Name = nameof(UsePrinting), EmitDefaultValue = false)]
        public bool UsePrinting { get; set; }

        /// <summary>
        /// 弹出、关闭表达式
        /// </summary>
        [DataMember(Name = nameof(WindowEffects), EmitDefaultValue = false, Order = 1)]
        public List<HMIWindowEffectTypeDto> WindowEffects { get; set; }

        /// <summary>
        /// 源版本号
        /// </summary>
        [DataMember(Name = nameof(Version), EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 是否为透明PNG
        /// </summary>
        [DataMember(Name = nameof(IsTransparentPng), EmitDefaultValue = false, Order = 2)]
        public bool IsTransparentPng { get; set; }

        /// <summary>
        /// 获取/设置窗口旋转类型
        /// </summary>
        [DataMember(Name = nameof(WindowRotationType), EmitDefaultValue = false, Order = 3)]
        public HMIWindowRotationTypeDto WindowRotationType { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// 返回默认的HMI窗口信息DTO类。
        /// </summary>
        [NotNull]
        public static HMIWindowInfoDto Default()
        {
            // Each call assigns a fresh UniqueId from Guid.NewGuid, and every list starts empty
            // rather than null so items can be added at once. Version 3 is always written, while a
            // file without a Version element reads back as 0. UseCustomDescription and
            // IsTransparentPng start true here but read back false from files that omit them,
            // because false is never written. Id, Width, Height, popup coordinates and the
            // cascaded-window Guids keep their zero defaults. NewSecurityLevel is set to 0, which
            // equals its default anyway.
            return new HMIWindowInfoDto
            {
                UniqueId = Guid.NewGuid(),
                IdPattern = HMIWindowIdPatternDto.Custom,
                WindowBackground = HMIWindowBackgroundDto.Default(),
                WindowBorder = HMIWindowBorderDto.Default(),
                Actions = new List<HMIWindowActionDto>(),
                TimerList = TimerListInfoDto.Default(),
                DataTransmissionListInfo = DataTransmissionListInfoDto.Default(),
                TitleSettingInfo = TitleSettingInfoDto.Default(),
                WindowEffects = new List<HMIWindowEffectTypeDto>(),
                Graphicses = new List<GraphicsBaseDto>(),
                UseCustomDescription = true,
                NewSecurityLevel = 0,
                IsTransparentPng = true,
                WindowRotationType = HMIWindowRotationTypeDto.Horizontal,
                Version = 3,
            };
        }

        #endregion

    }
}
