/*
 * Serializable numeric setting with a display base type and an unsigned minimum, maximum and
 * current value. The three numbers are stored as given, without range checks, and zeros are not
 * written.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "HexDecOctInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class HexDecOctInfoDto
    {
        [DataMember(Name = "HexType", EmitDefaultValue = false)]
        public HexTypeDto HexType { get; set; }

        [DataMember(Name = "Minimum", EmitDefaultValue = false)]
        public uint Minimum { get; set; }

        [DataMember(Name = "Maximum", EmitDefaultValue = false)]
        public uint Maximum { get; set; }

        [DataMember(Name = "Value", EmitDefaultValue = false)]
        public uint Value { get; set; }
    }
}
