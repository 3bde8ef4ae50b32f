/*
 * Groups the enums for dashed graphics, PLC control actions, scheduled tasks, printing, time
 * display and video output, all in the FenviDor.HMI namespace. Every enum except
 * GraphicsDashBoxType has a DataContract name in the shared contract namespace and EnumMember
 * strings equal to the member names. The serialized text therefore depends on those names, while
 * the numeric values follow declaration order. TimeFormatTypeDto here is a separate type from the
 * one with the same name in FenviDor.IotMqtt.TypeDto, so code that imports both namespaces must
 * qualify it.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    /// <summary>
    /// Has no serialization attributes, so ForLine is 0 and ForRectangle is 1 for any code that
    /// stores the number.
    /// </summary>
    public enum GraphicsDashBoxType
    {
        ForLine,
        ForRectangle
    }

    [DataContract(Name = "PLCControlType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PLCControlTypeDto
    {
        /// <summary>
        /// The nameof values keep each stored string equal to its member name, so renaming a member
        /// changes the text written and stops earlier data that holds the old text from matching.
        /// </summary>
        [EnumMember(Value = nameof(SwitchBasicWindow))]
        SwitchBasicWindow,

        [EnumMember(Value = nameof(ReportCurWindowID))]
        ReportCurWindowID,

        [EnumMember(Value = nameof(BGLightControl))]
        BGLightControl,

        [EnumMember(Value = nameof(ProcessMacro))]
        ProcessMacro,

        [EnumMember(Value = nameof(SoundControl))]
        SoundControl,

        [EnumMember(Value = nameof(PrintScreen))]
        PrintScreen,

        [EnumMember(Value = nameof(ForceBuzzer))]
        ForceBuzzer,

        [EnumMember(Value = nameof(CaptureScreen))]
        CaptureScreen,

        [EnumMember(Value = nameof(DateTimeCorrection))]
        DateTimeCorrection,

        [EnumMember(Value = nameof(JumpToPreviousPage))]
        JumpToPreviousPage
    }

    [DataContract(Name = "PlanTaskModelType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PlanTaskModelTypeDto
    {
        [EnumMember(Value = nameof(SelectedDays))]
        SelectedDays,

        [EnumMember(Value = nameof(AlternateDay))]
        AlternateDay,

        [EnumMember(Value = nameof(Address))]
        Address
    }

    /// <summary>
    /// The contract name PrintDirection, not the CLR name PrintDirectionDto, is what serialized
    /// data records.
    /// </summary>
    [DataContract(Name = "PrintDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PrintDirectionDto
    {
        [EnumMember(Value = "Horizontal")]
        Horizontal,

        [EnumMember(Value = "Vertical")]
        Vertical
    }

    [DataContract(Name = "PrintPageType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PrintPageTypeDto
    {
        [EnumMember(Value = "CurrentPage")]
        CurrentPage,

        [EnumMember(Value = "ChangePage")]
        ChangePage
    }

    [DataContract(Name = "PrintWindowSource", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PrintWindowSourceDto
    {
        [EnumMember(Value = "CurrentWindow")]
        CurrentWindow,

        [EnumMember(Value = "ControlByRegister")]
        ControlByRegister,

        [EnumMember(Value = "AppointWindow")]
        AppointWindow
    }

    [DataContract(Name = "SwitchType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SwitchTypeDto
    {
        [EnumMember(Value = "ON")]
        ON,

        [EnumMember(Value = "OFF")]
        OFF
    }

    [DataContract(Name = "TimeFormatType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TimeFormatTypeDto
    {
        /// <summary>
        /// None is 0, so a time format field that is never assigned is None rather than HHMM.
        /// </summary>
        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "HHMM")]
        HHMM,

        [EnumMember(Value = "DDHHMM")]
        DDHHMM,

        [EnumMember(Value = "HHMMSS")]
        HHMMSS,

        [EnumMember(Value = "HHMMSSmS")]
        HHMMSSmS,

        [EnumMember(Value = "MMSS")]
        MMSS,

        /// <summary>
        /// The leading underscore is part of both the identifier and the stored string, because a
        /// C# name cannot begin with a digit.
        /// </summary>
        [EnumMember(Value = "_24HMS")]
        _24HMS
    }

    [DataContract(Name = "VideoOutputCompressedType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VideoOutputCompressedTypeDto
    {
        [EnumMember(Value = "MJPEG")]
        MJPEG
    }

    [DataContract(Name = "VideoOutputMonitoringSystemType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VideoOutputMonitoringSystemTypeDto
    {
        [EnumMember(Value = "PAL")]
        PAL,

        [EnumMember(Value = "NTSC")]
        NTSC
    }

    [DataContract(Name = "VideoOutputPortType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VideoOutputPortTypeDto
    {
        [EnumMember(Value = "Fixed")]
        Fixed,
        [EnumMember(Value = "Registers")]
        Registers
    }
}
