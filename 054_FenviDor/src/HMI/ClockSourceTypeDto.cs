/*
 * Clock source choice, stored by EnumMember string; HMIIntrinsicClock is 0 and the default,
 * ExternalDevice 1.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "ClockSourceType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ClockSourceTypeDto
    {
        [EnumMember(Value = "HMIIntrinsicClock")] HMIIntrinsicClock,
        [EnumMember(Value = "ExternalDevice")] ExternalDevice
    }
}
