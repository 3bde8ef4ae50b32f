/*
 * Plain record of a tag: id, name, data type, array flag, int Start and End, int Maxvalue and
 * Minvalue, and station number.
 */
namespace FenviDor.DBModel
{
    public class VariableTagItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DataType { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public int Maxvalue { get; set; }
        public int Minvalue { get; set; }
        public int StationNo { get; set; }
    }
}
