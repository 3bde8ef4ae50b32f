/*
 * Declares four configuration enums. Three carry a contract name in the shared contract namespace
 * and string values equal to their member names. The first has no serialization attributes and
 * depends only on declaration order for its numbers.
 */
using System.Runtime.Serialization;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Numbers run from Monitor = 0 to RawPlcValue = 7, so inserting a member shifts the number of
    /// every member after it.
    /// </summary>
    public enum AddressMonitorInternalTypeDto
    {
        Monitor,
        Internal,
        Write,
        Bit,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        Blue,
        Variable,
        String,
        RawPlcValue
    }

    [DataContract(Name = "CaptureWindowIdType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CaptureWindowIdTypeDto
    {
        [EnumMember(Value = "CurrentWindow")]
        CurrentWindow,
        [EnumMember(Value = "PlcWindow")]
        PlcWindow,
        [EnumMember(Value = "SelectedWindow")]
        SelectedWindow
    }

    [DataContract(Name = "FontLibType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum FontLibTypeDto
    {
        [EnumMember(Value = "Default")]
        Default,
        [EnumMember(Value = "HBATANG")]
        HBATANG
    }

    [DataContract(Name = "ServerVerificationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ServerVerificationTypeDto
    {
        [EnumMember(Value = "None")]
        None,
        [EnumMember(Value = "SSL")]
        SSL,
        [EnumMember(Value = "TLS")]
        TLS
    }
}
