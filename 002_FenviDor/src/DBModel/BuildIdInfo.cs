/*
 * Carries an int type code, a string key and an int id. The only constructor sets all three
 * together, and every property stays writable afterwards.
 */
namespace FenviDor.DBModel
{
    public class BuildIdInfo
    {
        public int BuildIdItemType { get; set; }
        public string BuildKey { get; set; }
        public int BuildId { get; set; }
        public BuildIdInfo(int buildIdItemType, string buildKey, int buildId)
        {
            BuildIdItemType = buildIdItemType;
            BuildKey = buildKey;
            BuildId = buildId;
        }
    }
}
