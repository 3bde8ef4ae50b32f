/*
 * Font library choice, where Default is 0 and HBATANG is 1.
 */
namespace FenviDor.Hmi.Configurations.GlobalConfig
{
    public enum FontLibType {
        Default = 0,
        HBATANG = 1
    }
}
