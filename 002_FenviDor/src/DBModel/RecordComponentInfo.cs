/*
 * Plain settable record of ids, names, two flags, a window id and a description. LanguageSN is
 * held as a string, so any numeric use requires parsing first.
 */
namespace FenviDor.DBModel
{
    public class RecordComponentInfo
    {
        public string Id { get; set; }
        public string ComponentId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool Enable { get; set; }
        public bool IsRecordChanges { get; set; }
        public string WindowId { get; set; }
        public string Description { get; set; }
        public string LanguageSN { get; set; }
    }
}
