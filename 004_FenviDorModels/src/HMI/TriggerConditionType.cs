/*
 * Two trigger condition kinds: bit-based is zero, byte-based is one.
 */
namespace FenviDor.Models.HMI
{
    public enum TriggerConditionType
    {
        BitCondition = 0,
        ByteCondition = 1
    }
}
