/*
 * Names the two byte orders: low byte first or high byte first.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum ByteOrderType
    {
        LowFirst,
        HighFirst
    }
}
