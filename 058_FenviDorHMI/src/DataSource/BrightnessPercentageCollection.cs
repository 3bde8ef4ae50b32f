/*
 * Read-only CSLA name/value list for a brightness drop-down: Fetch goes through the DataPortal,
 * which invokes DataPortal_Fetch to fill it. Keys are 0, 10, 20, 30, 50 and 80; key 0 shows a
 * resource string instead of a percentage.
 */
using Csla;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.DataSource
{
    /// <summary>
    /// 亮度百分比(绑定下拉框)
    /// </summary>
    public class BrightnessPercentageCollection : NameValueListBase<int, string>
    {
        private BrightnessPercentageCollection()
        {
        }

        /// <summary>
        /// Fetch BrightnessPercentageCollection
        /// </summary>
        public static BrightnessPercentageCollection Fetch()
        {
            return DataPortal.Fetch<BrightnessPercentageCollection>();
        }

        /// <summary>
        /// Initialization of BrightnessPercentageCollection
        /// </summary>
        private void DataPortal_Fetch()
        {
            // The list is unlocked only while entries are added and locked again at the end, so
            // callers receive a fixed list.
            IsReadOnly = false;
            Add(new NameValuePair(0, StringParser.Parse("${res:Brightness.Lowest}")));
            Add(new NameValuePair(10, "10%"));
            Add(new NameValuePair(20, "20%"));
            Add(new NameValuePair(30, "30%"));
            Add(new NameValuePair(50, "50%"));
            Add(new NameValuePair(80, "80%"));
            IsReadOnly = true;
        }
    }
}
