/*
 * Blink choice for a switch part: none, text or picture. Each member carries a ResourceKey, and
 * None is 0, the default value.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum BlinkType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.BlinkType.None")]
        None,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.BlinkType.Text")]
        Text,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.BlinkType.Picture")]
        Picture
    }
}
