/*
 * Popup window part kinds, bit trigger (0) or word setting (1), each annotated with its own
 * ResourceKey.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.PopupWindowPart
{
    public enum PopupWindowType
    {
        [ResourceKey("FenviDor.Components.Parts.PopupWindowPart.PopupWindowType.BitTrigger")]
        BitTrigger = 0,
        [ResourceKey("FenviDor.Components.Parts.PopupWindowPart.PopupWindowType.WordSetting")]
        WordSetting = 1
    }
}
