/*
 * Plain settable record of a component's id, names, graphic type and window id, plus an IsUsed
 * flag.
 */
namespace FenviDor.DBModel
{
    public class OperationRecordCopyInfo
    {
        public string ComponentId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string GraphicType { get; set; }
        public string WindowId { get; set; }
        public bool IsUsed { get; set; }
    }
}
