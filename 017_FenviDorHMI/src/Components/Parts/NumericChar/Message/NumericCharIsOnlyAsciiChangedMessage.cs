/*
 * A message carrying one IsOnlyAscii flag, given at construction and also publicly settable.
 */
namespace FenviDor.Hmi.Components.Parts.NumericChar.Message
{
    public class NumericCharIsOnlyAsciiChangedMessage
    {
        public bool IsOnlyAscii { get; set; }

        public NumericCharIsOnlyAsciiChangedMessage(bool isOnlyAscii)
        {
            IsOnlyAscii = isOnlyAscii;
        }
    }
}
