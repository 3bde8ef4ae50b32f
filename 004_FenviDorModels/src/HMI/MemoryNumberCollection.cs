/*
 * Lists memory size choices as a read-only name/value list filled through the CSLA data portal.
 * Fetch runs DataPortal_Fetch, which adds twelve entries keyed by byte count, each double the one
 * before, from 512 bytes up to 1M.
 */
namespace FenviDor.Models.HMI
{
    #region using

    using global::Csla;

    #endregion
    
    /// <summary>
    /// 内存个数
    /// </summary>
    public class MemoryNumberCollection : NameValueListBase<uint, string>
    {
        #region DataPortal

        public static MemoryNumberCollection Fetch()
        {
            return DataPortal.Fetch<MemoryNumberCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Keys are written as hexadecimal byte counts: 0x200 is 512, labelled 512B, and
            // 0x100000 is 1048576, labelled 1M.
            Items.Add(new NameValuePair(0x200, "512B"));
            Items.Add(new NameValuePair(0x400, "1KB"));
            Items.Add(new NameValuePair(0x800, "2KB"));
            Items.Add(new NameValuePair(0x1000, "4KB"));
            Items.Add(new NameValuePair(0x2000, "8KB"));
            Items.Add(new NameValuePair(0x4000, "16KB"));
            Items.Add(new NameValuePair(0x8000, "32KB"));
            Items.Add(new NameValuePair(0x10000, "64KB"));
            Items.Add(new NameValuePair(0x20000, "128KB"));
            Items.Add(new NameValuePair(0x40000, "256KB"));
            Items.Add(new NameValuePair(0x80000, "512KB"));
            Items.Add(new NameValuePair(0x100000, "1M"));
        }

        #endregion
    }
}
