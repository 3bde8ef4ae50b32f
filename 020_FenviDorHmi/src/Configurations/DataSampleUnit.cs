/*
 * Sampling time unit, either seconds or milliseconds.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum DataSampleUnit
    {
        Second,
        Millisecond
    }
}
