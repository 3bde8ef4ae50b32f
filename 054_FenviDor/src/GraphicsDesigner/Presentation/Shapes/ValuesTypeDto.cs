/*
 * Constant or variable values; same strings and order as ScaleValueTypeDto, so an integer cast
 * maps one to the other.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "ValuesType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ValuesTypeDto
    {
        [EnumMember(Value = "Constant")] Constant,
        [EnumMember(Value = "Variables")] Variables
    }
}
