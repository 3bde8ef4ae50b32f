/*
 * Time unit for sampling, stored by its name string; Second is value 0 and so the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "DataSampleUnit", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataSampleUnitDto
    {
        [EnumMember(Value = "Second")] Second,
        [EnumMember(Value = "Millisecond")] Millisecond
    }
}
