/*
 * Gives a pipeline's direction: Horizontal, Vertical, or one of four corner names such as
 * UpperRight. Horizontal is the default, and the contract name, including its Dto suffix, is the
 * type name in saved files.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.PipelinePart
{
    [DataContract(Name = "PipelineDirectionTypeDto",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum PipelineDirectionTypeDto
    {
        [EnumMember(Value = "Horizontal")]
        Horizontal,
        [EnumMember(Value = "Vertical")]
        Vertical,
        [EnumMember(Value = "UpperRight")]
        UpperRight,
        [EnumMember(Value = "UpperLeft")]
        UpperLeft,
        [EnumMember(Value = "BottomLeft")]
        BottomLeft,
        [EnumMember(Value = "BottomRight")]
        BottomRight,
    }
}
