/*
 * Sampling runs either on a fixed cycle or on a trigger.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum DataSampleMode
    {
        Cycle,
        Trigger
    }
}
