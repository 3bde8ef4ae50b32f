/*
 * Movement settings for a move part along two independent axes, X and Y, where the Y members
 * mirror the X members one for one. Each axis has an enable flag, a read address, upper and lower
 * axis bounds, a ratio flag, a reverse flag, and upper and lower input bounds. Every bound is a
 * triple of a ScaleValueTypeDto, a constant and an AddressInfoDto variable. The axis bound
 * constants are ints, while the input bound constants are doubles.
 */
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.MovePart
{
    /// <summary>
    /// Because every member has EmitDefaultValue false, a disabled axis, a bound constant of 0 or a
    /// null address is simply missing from the output and is restored as false, 0 or null. A reader
    /// sees a written 0 and an absent value the same way.
    /// </summary>
    [DataContract(Name = "MovePartNormalInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class MovePartNormalInfoDto
    {
        [DataMember(Name = "IsUseXAxis", EmitDefaultValue = false)]
        public bool IsUseXAxis { get; set; }

        [DataMember(Name = "XReadAddress", EmitDefaultValue = false)]
        public AddressInfoDto XReadAddress { get; set; }

        [DataMember(Name = "XAxisUpperValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto XAxisUpperValueType { get; set; }

        /// <summary>
        /// The X axis bounds use int constants, so fractional axis limits cannot be stored here,
        /// unlike the X input bounds, which use double.
        /// </summary>
        [DataMember(Name = "XAxisUpperConstantValue", EmitDefaultValue = false)]
        public int XAxisUpperConstantValue { get; set; }

        [DataMember(Name = "XAxisUpperVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto XAxisUpperVariablesValue { get; set; }

        [DataMember(Name = "XAxisLowerValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto XAxisLowerValueType { get; set; }

        [DataMember(Name = "XAxisLowerConstantValue", EmitDefaultValue = false)]
        public int XAxisLowerConstantValue { get; set; }

        [DataMember(Name = "XAxisLowerVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto XAxisLowerVariablesValue { get; set; }

        /// <summary>
        /// IsUseXRatio and IsUseXReverse are independent flags stored next to the input bounds.
        /// This class only stores them and applies neither.
        /// </summary>
        [DataMember(Name = "IsUseXRatio", EmitDefaultValue = false)]
        public bool IsUseXRatio { get; set; }

        [DataMember(Name = "IsUseXReverse", EmitDefaultValue = false)]
        public bool IsUseXReverse { get; set; }

        [DataMember(Name = "XInputUpperValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto XInputUpperValueType { get; set; }

        [DataMember(Name = "XInputUpperConstantValue", EmitDefaultValue = false)]
        public double XInputUpperConstantValue { get; set; }

        [DataMember(Name = "XInputUpperVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto XInputUpperVariablesValue { get; set; }

        [DataMember(Name = "XInputLowerValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto XInputLowerValueType { get; set; }

        [DataMember(Name = "XInputLowerConstantValue", EmitDefaultValue = false)]
        public double XInputLowerConstantValue { get; set; }

        [DataMember(Name = "XInputLowerVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto XInputLowerVariablesValue { get; set; }

        /// <summary>
        /// The Y axis members repeat the X axis layout member for member, with the same types, so
        /// keep the two groups in step when adding or changing a member.
        /// </summary>
        [DataMember(Name = "IsUseYAxis", EmitDefaultValue = false)]
        public bool IsUseYAxis { get; set; }

        [DataMember(Name = "YReadAddress", EmitDefaultValue = false)]
        public AddressInfoDto YReadAddress { get; set; }

        [DataMember(Name = "YAxisUpperValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto YAxisUpperValueType { get; set; }

        /// <summary>
        /// As on the X axis, the Y axis bound constants are ints and the Y input bound constants
        /// are doubles.
        /// </summary>
        [DataMember(Name = "YAxisUpperConstantValue", EmitDefaultValue = false)]
        public int YAxisUpperConstantValue { get; set; }

        [DataMember(Name = "YAxisUpperVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto YAxisUpperVariablesValue { get; set; }

        [DataMember(Name = "YAxisLowerValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto YAxisLowerValueType { get; set; }

        [DataMember(Name = "YAxisLowerConstantValue", EmitDefaultValue = false)]
        public int YAxisLowerConstantValue { get; set; }

        [DataMember(Name = "YAxisLowerVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto YAxisLowerVariablesValue { get; set; }

        [DataMember(Name = "IsUseYRatio", EmitDefaultValue = false)]
        public bool IsUseYRatio { get; set; }

        [DataMember(Name = "IsUseYReverse", EmitDefaultValue = false)]
        public bool IsUseYReverse { get; set; }

        [DataMember(Name = "YInputUpperValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto YInputUpperValueType { get; set; }

        [DataMember(Name = "YInputUpperConstantValue", EmitDefaultValue = false)]
        public double YInputUpperConstantValue { get; set; }

        [DataMember(Name = "YInputUpperVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto YInputUpperVariablesValue { get; set; }

        [DataMember(Name = "YInputLowerValueType", EmitDefaultValue = false)]
        public GraphicsDesigner.Presentation.Shapes.ScaleValueTypeDto YInputLowerValueType { get; set; }

        [DataMember(Name = "YInputLowerConstantValue", EmitDefaultValue = false)]
        public double YInputLowerConstantValue { get; set; }

        /// <summary>
        /// No member sets an Order, so the serializer writes them alphabetically by name rather
        /// than in the order they are declared here.
        /// </summary>
        [DataMember(Name = "YInputLowerVariablesValue", EmitDefaultValue = false)]
        public AddressInfoDto YInputLowerVariablesValue { get; set; }
    }
}
