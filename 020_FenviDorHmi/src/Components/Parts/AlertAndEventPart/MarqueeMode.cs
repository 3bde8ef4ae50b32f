/*
 * Lists the four scroll directions of the alarm marquee, numbered 0 to 3. Each value carries a
 * ResourceKey that names its display text. LeftToRight is zero and so is the default.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Torvoto.Obdetor.Commons.Windows;

    public enum MarqueeMode
    {
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.MarqueeMode.LeftToRight")]
        LeftToRight = 0,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.MarqueeMode.RightToLeft")]
        RightToLeft = 1,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.MarqueeMode.Downward")]
        Downward = 2,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.MarqueeMode.Upward")]
        Upward = 3
    }
}
