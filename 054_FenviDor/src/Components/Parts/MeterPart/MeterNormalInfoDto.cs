/*
 * General settings for a meter: dial type, start and end angles, minimum and maximum values, the
 * address the meter reads, and a shown range with lower and upper bounds and three zone colors.
 * Each of the min, max, lower and upper bounds is stored as three members: a ValuesTypeDto, a
 * double constant and an AddressInfoDto variable. This lets a bound hold either a fixed number or
 * an address.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.MeterPart
{
    [DataContract(Name = "MeterNormalInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class MeterNormalInfoDto
    {
        [DataMember(Name = "DialSetting", EmitDefaultValue = false)]
        public DialTypeDto DialSetting { get; set; }
        /// <summary>
        /// The angles are ints. An angle of 0 is omitted from the output and reads back as 0, the
        /// same as an unset angle.
        /// </summary>
        [DataMember(Name = "StartingAngle", EmitDefaultValue = false)]
        public int StartingAngle { get; set; }

        [DataMember(Name = "EndAngle", EmitDefaultValue = false)]
        public int EndAngle { get; set; }

        /// <summary>
        /// MinValue, MinConstantValue and MinVariablesValue form one bound, and the Max, Lower and
        /// Upper groups below repeat the same three-member layout. A change to one bound's shape
        /// usually applies to all four.
        /// </summary>
        [DataMember(Name = "MinValue", EmitDefaultValue = false)]
        public ValuesTypeDto MinValue { get; set; }

        [DataMember(Name = "MinConstantValue", EmitDefaultValue = false)]
        public double MinConstantValue { get; set; }

        [DataMember(Name = "MinVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto MinVariablesValue { get; set; }

        [DataMember(Name = "MaxValue", EmitDefaultValue = false)]
        public ValuesTypeDto MaxValue { get; set; }

        [DataMember(Name = "MaxConstantValue", EmitDefaultValue = false)]
        public double MaxConstantValue { get; set; }

        [DataMember(Name = "MaxVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto MaxVariablesValue { get; set; }


        [DataMember(Name = "ReadAddress", EmitDefaultValue = false)]
        public AddressInfoDto ReadAddress { get; set; }

        [DataMember(Name = "DisplayRangeOfScale", EmitDefaultValue = false)]
        public bool DisplayRangeOfScale { get; set; }

        [DataMember(Name = "LowerValue", EmitDefaultValue = false)]
        public ValuesTypeDto LowerValue { get; set; }

        [DataMember(Name = "LowerConstantValue", EmitDefaultValue = false)]
        public double LowerConstantValue { get; set; }

        [DataMember(Name = "LowerVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto LowerVariablesValue { get; set; }

        [DataMember(Name = "UpperValue", EmitDefaultValue = false)]
        public ValuesTypeDto UpperValue { get; set; }

        [DataMember(Name = "UpperConstantValue", EmitDefaultValue = false)]
        public double UpperConstantValue { get; set; }

        [DataMember(Name = "UpperVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto UpperVariablesValue { get; set; }

        [DataMember(Name = "PartialWidth", EmitDefaultValue = false)]
        public int PartialWidth { get; set; }

        /// <summary>
        /// PartialOutRadius is a double stored next to the CustomOutRadius bool. A radius of
        /// exactly 0.0 is omitted like any other default value.
        /// </summary>
        [DataMember(Name = "PartialOutRadius", EmitDefaultValue = false)]
        public double PartialOutRadius { get; set; }

        [DataMember(Name = "CustomOutRadius", EmitDefaultValue = false)]
        public bool CustomOutRadius { get; set; }

        [DataMember(Name = "ColorGradients", EmitDefaultValue = false)]
        public bool ColorGradients { get; set; }

        /// <summary>
        /// The colors are kept as plain strings with no format check in this class. A null color is
        /// not written.
        /// </summary>
        [DataMember(Name = "NormalZoneColor", EmitDefaultValue = false)]
        public string NormalZoneColor { get; set; }

        [DataMember(Name = "LowerColor", EmitDefaultValue = false)]
        public string LowerColor { get; set; }

        [DataMember(Name = "UpperColor", EmitDefaultValue = false)]
        public string UpperColor { get; set; }
    }
}
