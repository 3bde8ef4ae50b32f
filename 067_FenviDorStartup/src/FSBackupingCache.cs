/*
 * Holds one settable flag that records whether a backup is running.
 */
using ICSharpCode.Core;

namespace FenviDor.Startup
{
    public class FSBackupingCache
    {      
        /// <summary>
        /// 是否正在备份
        /// </summary>
        public bool IsBackuping { get; set; }
    }
}
