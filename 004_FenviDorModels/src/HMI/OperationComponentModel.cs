/*
 * Plain settings record for one operation-record component, with its identity, window, graphic
 * type and enable and recording flags.
 */
namespace FenviDor.Models.HMI
{
    public class OperationComponentModel
    {
        public string ComponentId {get;set;}
        public string Name {get;set;}
        public string FullName { get; set; }
        public bool Enable {get;set;}

        public bool RecordChanges { get; set; }
        public string GraphicType { get; set; }
        public string WindowId { get; set; }
    }
}
