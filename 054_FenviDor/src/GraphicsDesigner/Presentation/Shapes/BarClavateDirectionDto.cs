/*
 * Direction a clavate bar grows in, stored by EnumMember string; the four axis directions come
 * first with values 0 to 3, Up being the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "BarClavateDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BarClavateDirectionDto
    {
        [EnumMember(Value = "Up")] Up,
        [EnumMember(Value = "Down")] Down,
        [EnumMember(Value = "Left")] Left,
        [EnumMember(Value = "Right")] Right,
        /// <summary>
        /// The four slanting directions follow as 4 to 7, SlantingUpRight first.
        /// </summary>
        [EnumMember(Value = "SlantingUpRight")] SlantingUpRight,
        [EnumMember(Value = "SlantingUpLeft")] SlantingUpLeft,
        [EnumMember(Value = "SlantingDownRight")] SlantingDownRight,
        [EnumMember(Value = "SlantingDownLeft")] SlantingDownLeft
    }
}
