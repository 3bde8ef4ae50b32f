/*
 * Chooses constant or variable scale values; Constant is 0 and the default, both stored by name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "ScaleValueType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ScaleValueTypeDto
    {
        [EnumMember(Value = "Constant")] Constant,
        [EnumMember(Value = "Variables")] Variables
    }
}
