/*
 * Popup direction, Down or Up, stored by EnumMember string; Down is value 0 and the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "PopupType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PopupTypeDto
    {
        [EnumMember(Value = "Down")] Down,
        [EnumMember(Value = "Up")] Up
    }
}
