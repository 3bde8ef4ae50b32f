/*
 * Pairs a TriggerMode with its display text, and returns that text whenever the object is turned
 * into a string.
 */
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 触发模式包括的文字
    /// </summary>
    public class TriggerModeIncludeText
    {
        public TriggerMode Mode { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
