/*
 * Plain settable record of a component with its own Id, names, graphic type and window id, and two
 * flags, Enable and IsRecordChanges.
 */
namespace FenviDor.DBModel
{
    public class RecordComponentData
    {
        public string Id { get; set; }
        public string ComponentId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string GraphicType { get; set; }
        public bool Enable { get; set; }
        public bool IsRecordChanges { get; set; }
        public string WindowId { get; set; }
    }
}
