/*
 * Background fill choice, stored by its EnumMember string; None is last with value 4, so a default
 * value is SolidColor rather than None.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "BackgroundFillType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BackgroundFillTypeDto
    {
        [EnumMember(Value = "SolidColor")] SolidColor,
        [EnumMember(Value = "Texture")] Texture,
        [EnumMember(Value = "Image")] Image,
        [EnumMember(Value = "Gradient")] Gradient,
        [EnumMember(Value = "None")] None
    }
}
