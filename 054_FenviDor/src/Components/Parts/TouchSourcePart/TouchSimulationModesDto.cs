/*
 * Lists touch simulation operation modes, the single touch, swipe and zoom gestures plus Bit and
 * Timer, stored by name under TouchSimulationModes.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// Operation mode.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TouchSimulationModes")]
    public enum TouchSimulationModesDto
    {
        /// <summary>
        /// Single touch.
        /// </summary>
        [EnumMember(Value = "SingleTouch")]
        SingleTouch = 0,
        /// <summary>
        /// Swipe.
        /// </summary>
        [EnumMember(Value = "Swipe")]
        Swipe = 1,
        /// <summary>
        /// Zoom.
        /// </summary>
        [EnumMember(Value = "Zoom")]
        Zoom = 2,
        [EnumMember(Value = "Bit")]
        Bit = 3,
        /// <summary>
        /// Timer is 5 and no member has 4, so a numeric 4 cast to this enum matches no name.
        /// </summary>
        [EnumMember(Value = "Timer")]
        Timer = 5,
    }
}
