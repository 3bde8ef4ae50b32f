/*
 * Brand value, with explicit numbers 0 and 1.
 */
namespace FenviDor.Hmi.Device
{
    public enum BrandType
    {
        TORVOTO = 0,
        DALVATO = 1
    }
}
