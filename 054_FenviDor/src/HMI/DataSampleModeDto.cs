/*
 * Sampling mode, Cycle or Trigger, stored by name; Cycle is 0 and the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "DataSampleMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataSampleModeDto
    {
        [EnumMember(Value = "Cycle")] Cycle,
        [EnumMember(Value = "Trigger")] Trigger
    }
}
