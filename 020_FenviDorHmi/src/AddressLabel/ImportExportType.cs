/*
 * Import and export formats for address labels; Cfg is zero, the rest follow.
 */
namespace FenviDor.Hmi.AddressLabel
{
    public enum ImportExportType
    {
        Cfg=0,
        Csv,
        FL5,
        SIEMENS,
        XML,
        Export,
        C2K,
        
    }
}
