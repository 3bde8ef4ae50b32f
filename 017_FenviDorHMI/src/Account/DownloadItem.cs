using System;

namespace FenviDor.Hmi.Account
{
    /// <summary>
    /// One entry of the account's download list from the cloud server (api/firmware/hmi/getdownloads),
    /// listed newest first by its creation time.
    /// </summary>
    public class DownloadItem
    {
        public DateTime CreationTime { get; set; }
    }
}
