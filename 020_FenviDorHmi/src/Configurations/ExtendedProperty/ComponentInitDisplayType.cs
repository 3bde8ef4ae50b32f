/*
 * Initial display of a component: nothing, its first status, or zero.
 */
namespace FenviDor.Hmi.Configurations.ExtendedProperty
{
    public enum ComponentInitDisplayType
    {
        NeverDisplay=0,
        DisplayFirstStatus=1,
        DisplayZero=2
    }
}
