/*
 * Plain record of a string table id, a string id, an SN and a text value.
 */
using System.Data.SQLite;
namespace FenviDor.DBModel
{
    public class StringTableExportTemp
    {
        public int TempStringTableId { get; set; }
        public int TempStringId { get; set; }
        public int TempSN { get; set; }
        public string TempText { get; set; }
    }
}
