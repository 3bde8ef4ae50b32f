/*
 * Lists the data formats a numeric or character part can use: BCD, signed, unsigned, hex and
 * binary in 16- and 32-bit widths, then Float, Double, Normal, Decimal and Byte. Each is saved by
 * its exact-case name, so Uint16 must be written with a lowercase i. BCD16 is the default for an
 * unset field.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericCharDataType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum NumericCharDataTypeDto
    {
        [EnumMember(Value = "BCD16")]
        BCD16,
        [EnumMember(Value = "BCD32")]
        BCD32,
        [EnumMember(Value = "Int16")]
        Int16,
        [EnumMember(Value = "Uint16")]
        Uint16,
        [EnumMember(Value = "Int32")]
        Int32,
        [EnumMember(Value = "Uint32")]
        Uint32,
        [EnumMember(Value = "Hex16")]
        Hex16,
        [EnumMember(Value = "Hex32")]
        Hex32,
        [EnumMember(Value = "Binary16")]
        Binary16,
        [EnumMember(Value = "Binary32")]
        Binary32,
        [EnumMember(Value = "Float")]
        Float,
        [EnumMember(Value = "Double")]
        Double,
        [EnumMember(Value = "Normal")]
        Normal,
        [EnumMember(Value = "Decimal")]
        Decimal,
        [EnumMember(Value = "Byte")]
        Byte,
    }
}
