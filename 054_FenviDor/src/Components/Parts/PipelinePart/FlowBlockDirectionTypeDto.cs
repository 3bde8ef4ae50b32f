/*
 * Gives the direction of a flow block in a pipeline: Left, Right, Up or Down. The contract name
 * keeps the Dto suffix as its stored text.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.PipelinePart
{
    [DataContract(Name = "FlowBlockDirectionTypeDto",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum FlowBlockDirectionTypeDto
    {
        [EnumMember(Value = "Left")]
        Left,
        [EnumMember(Value = "Right")]
        Right,
        [EnumMember(Value = "Up")]
        Up,
        [EnumMember(Value = "Down")]
        Down,
    }
}
