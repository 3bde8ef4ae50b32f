/*
 * Holds the backing-up flag that IsBackupRecodeJson writes as JSON.
 */
namespace FSPatchUpdateD
{
    public class FSBackupingCache
    {
        public bool IsBackuping { get; set; }
    }
}
