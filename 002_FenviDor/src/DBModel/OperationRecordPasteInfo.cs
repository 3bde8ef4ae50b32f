/*
 * Plain settable record of a component id, two flags, a description and a full name.
 */
namespace FenviDor.DBModel
{
    public class OperationRecordPasteInfo
    {
        public string ComponentId { get; set; }
        public bool IsEnable { get; set; }
        public bool IsRecordChange { get; set; }
        public string Description { get; set; }
        public string FullName { get; set; }
    }
}
