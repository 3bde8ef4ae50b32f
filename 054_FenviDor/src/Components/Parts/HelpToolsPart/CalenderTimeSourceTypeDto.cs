/*
 * Names where a calendar takes its time from: SystemTime or one of two other named sources, each
 * saved by its member text.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "CalenderTimeSourceType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum CalenderTimeSourceTypeDto
    {
        [EnumMember(Value = "SystemTime")]
        SystemTime,
        [EnumMember(Value = "PaymentTime")]
        PaymentTime,
        [EnumMember(Value = "AddressTime")]
        AddressTime,
    }
}
