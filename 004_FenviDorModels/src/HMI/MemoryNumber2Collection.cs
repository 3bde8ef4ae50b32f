/*
 * Lists memory size choices as a read-only name/value list loaded through the CSLA data portal.
 * Fetch triggers DataPortal_Fetch, which adds seven entries in ascending order; each key is a byte
 * count and each value is a display label, from 16KB up to 2M.
 */
namespace FenviDor.Models.HMI
{
    #region using

    using global::Csla;

    #endregion
    
    /// <summary>
    /// 内存个数
    /// </summary>
    public class MemoryNumber2Collection : NameValueListBase<uint, string>
    {
        #region DataPortal

        public static MemoryNumber2Collection Fetch()
        {
            return DataPortal.Fetch<MemoryNumber2Collection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(16 * 1024, "16KB"));
            Items.Add(new NameValuePair(64 * 1024, "64KB"));
            Items.Add(new NameValuePair(128 * 1024, "128KB"));
            Items.Add(new NameValuePair(256 * 1024, "256KB"));
            Items.Add(new NameValuePair(512 * 1024, "512KB"));
            // Example: 1 * 1024 * 1024 = 1048576 bytes, labelled 1M; the next entry, 2M, is
            // 2097152.
            Items.Add(new NameValuePair(1 * 1024 * 1024, "1M"));
            Items.Add(new NameValuePair(2 * 1024 * 1024, "2M"));
        }

        #endregion
    }
}
