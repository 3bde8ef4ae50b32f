/*
 * Carries one settable boolean, IsOnlyASCII, as a change message's payload.
 */
namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// Ascii改变通知
    /// </summary>
    public class IsOnlyASCIIChangedMessage
    {
        public bool IsOnlyASCII { get; set; }
    }
}
