/*
 * Cursor movement mode; its contract name keeps the Dto suffix, and Flow is written with its own
 * EnumMember string, not its member name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "CursorMoveTypeDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CursorMoveTypeDto
    {
        [EnumMember(Value = "Follow ")] Flow,
        [EnumMember(Value = "Fixed")] Fixed,
        [EnumMember(Value = "Both")] Both
    }
}
