/*
 * Arrow styles in two naming families plus compass directions, each serialized by its EnumMember
 * string, which equals the member name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "ArrowStyleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ArrowStyleTypeDto
    {
        [EnumMember(Value = "CommonLeft")] CommonLeft,
        [EnumMember(Value = "CommonRight")] CommonRight,
        [EnumMember(Value = "CommonBoth")] CommonBoth,
        [EnumMember(Value = "SolidLeft")] SolidLeft,
        [EnumMember(Value = "SolidRight")] SolidRight,
        [EnumMember(Value = "SolidBoth")] SolidBoth,
        /// <summary>
        /// FirstArrow to BothOpenArrow continue the numbering at 6 through 11; the serializer
        /// ignores these integers, but code casting ints to this enum depends on them.
        /// </summary>
        [EnumMember(Value = "FirstArrow")] FirstArrow,
        [EnumMember(Value = "LastArrow")] LastArrow,
        [EnumMember(Value = "BothArrow")] BothArrow,
        [EnumMember(Value = "FirstOpenArrow")] FirstOpenArrow,
        [EnumMember(Value = "LastOpenArrow")] LastOpenArrow,
        [EnumMember(Value = "BothOpenArrow")] BothOpenArrow,
        /// <summary>
        /// North through SouthWest take integer values 12 through 17, so a member inserted above
        /// would shift them.
        /// </summary>
        [EnumMember(Value = "North")] North,
        [EnumMember(Value = "South")] South,
        [EnumMember(Value = "East")] East,
        [EnumMember(Value = "West")] West,
        [EnumMember(Value = "NorthWest")] NorthWest,
        [EnumMember(Value = "SouthWest")] SouthWest
    }
}
