/*
 * A message class with no members; a receiver can learn only from its type.
 */
namespace FenviDor.Hmi.Components.Parts.NumericChar.Message
{
    public class NumericCharCharSettingChangedMessage
    {
    }
}
