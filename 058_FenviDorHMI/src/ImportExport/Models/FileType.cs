/*
 * Names the two file formats used by import and export: Excel and Cfg.
 */
namespace FenviDor.HMI.ImportExport.Models
{
    public enum FileType
    {
        Excel,
        Cfg
    }
}
