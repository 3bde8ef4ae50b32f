/*
 * Plain record pairing a component id with a description and a string LanguageSN.
 */
namespace FenviDor.DBModel
{
    public class RecordTextLibInfo
    {
        public string ComponentId { get; set; }
        public string Description { get; set; }
        public string LanguageSN { get; set; }
    }
}
