/*
 * Chooses between Sliding and Shuttle; Sliding is value 0, so an unset field defaults to it.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "SlidingType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SlidingTypeDto
    {
        [EnumMember(Value = "Sliding")] Sliding,
        [EnumMember(Value = "Shuttle")] Shuttle
    }
}
