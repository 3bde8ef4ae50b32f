/*
 * Kind of trial limit: by date or by time.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum ExtendedPropertyTrialLimitType
    {
        DateLimit,
        TimeLimit
    }
}
