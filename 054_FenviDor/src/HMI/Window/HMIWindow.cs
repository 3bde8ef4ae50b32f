/*
 * Defines the window enums: events a window reacts to, transition effects, executed operations,
 * how a window ID is chosen, popup placement, rotation, page switching and window kind. Each has a
 * DataContract name in the shared contract namespace and EnumMember strings identical to the
 * member names. Persisted text therefore follows the member names, and the numbers follow
 * declaration order.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "HMIWindowActionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowActionTypeDto
    {
        /// <summary>
        /// WindowInit is 0, so an action field that is never set reads as WindowInit.
        /// </summary>
        [EnumMember(Value = "WindowInit")]
        WindowInit,

        [EnumMember(Value = "WindowQuit")]
        WindowQuit,

        [EnumMember(Value = "SlideLeft")]
        SlideLeft,

        [EnumMember(Value = "SlideRight")]
        SlideRight,

        [EnumMember(Value = "SlideUp")]
        SlideUp,

        [EnumMember(Value = "SlideDown")]
        SlideDown,

        [EnumMember(Value = "PopupWindowMax")]
        PopupWindowMax,

        [EnumMember(Value = "PopupWindowMin")]
        PopupWindowMin,

        [EnumMember(Value = "ClickDown")]
        ClickDown,

        [EnumMember(Value = "ClickUp")]
        ClickUp
    }

    /// <summary>
    /// Serialized data records the contract name HMIWindowEffectEnum rather than the CLR name, so
    /// renaming this type does not change stored data.
    /// </summary>
    [DataContract(Name = "HMIWindowEffectEnum", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowEffectTypeDto
    {
        [EnumMember(Value = "SlowIn")]
        SlowIn,
        [EnumMember(Value = "SlowOut")]
        SlowOut
    }

    [DataContract(Name = "HMIWindowExecuteType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowExecuteTypeDto
    {
        [EnumMember(Value = "BitSetting")]
        BitSetting,

        [EnumMember(Value = "WordSetting")]
        WordSetting,

        [EnumMember(Value = "ExcuteMacro")]
        ExcuteMacro,

        [EnumMember(Value = "SwitchPage")]
        SwitchPage,

        [EnumMember(Value = "Cycle")]
        Cycle,

        [EnumMember(Value = "Variable")]
        Variable
    }

    [DataContract(Name = "HMIWindowIdPattern", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowIdPatternDto
    {
        /// <summary>
        /// Vacant is 0, so a window ID pattern that is never assigned defaults to Vacant.
        /// </summary>
        [EnumMember(Value = "Vacant")]
        Vacant,

        [EnumMember(Value = "Last")]
        Last,

        [EnumMember(Value = "Custom")]
        Custom,
        [EnumMember(Value = "Inserted")]
        Inserted
    }
    /// <summary>
    /// Center is 0 and is therefore the placement an unassigned popup position takes.
    /// </summary>
    [DataContract(Name = "HMIWindowPopupPosition", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowPopupPositionDto
    {
        [EnumMember(Value = "Center")]
        Center,
        [EnumMember(Value = "Custom")]
        Custom
    }

    [DataContract(Name = "HMIWindowRotationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowRotationTypeDto
    {
        [EnumMember(Value = "Horizontal")]
        Horizontal,
        [EnumMember(Value = "Vertical")]
        Vertical
    }

    [DataContract(Name = "HMIWindowSwitchPageType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowSwitchPageTypeDto
    {
        /// <summary>
        /// PreviousPage is 0, so an unset switch direction is PreviousPage.
        /// </summary>
        [EnumMember(Value = "PreviousPage")]
        PreviousPage,
        [EnumMember(Value = "NextPage")]
        NextPage,
        [EnumMember(Value = "CustomPage")]
        CustomPage
    }

    [DataContract(Name = "HMIWindowType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIWindowTypeDto
    {
        /// <summary>
        /// Basic is 0, the kind an unassigned window type field holds. DropDown and RightDown come
        /// after System as 4 and 5, so adding a member before them shifts both numbers.
        /// </summary>
        [EnumMember(Value = "Basic")]
        Basic,

        [EnumMember(Value = "Public")]
        Public,

        [EnumMember(Value = "Keyboard")]
        Keyboard,

        [EnumMember(Value = "System")]
        System,
        [EnumMember(Value = "DropDown")]
        DropDown,
        [EnumMember(Value = "RightDown")]
        RightDown
    }
}
