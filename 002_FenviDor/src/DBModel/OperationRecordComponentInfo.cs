/*
 * Plain settable record of a component's id, names, enabled flag, graphic type and window id, with
 * no behavior.
 */
using System.Xml.Serialization;

namespace FenviDor.DBModel
{
    public class OperationRecordComponentInfo
    {
        public string ComponentId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool Enable { get; set; }
        public string GraphicType { get; set; }
        public string WindowId { get; set; }
    }
}
