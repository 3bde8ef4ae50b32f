/*
 * Builds, once per process, a read-only lookup that pairs every size in
 * FontSizeCollection.Instance with its text form. Fetch creates it through the CSLA data portal
 * under a lock and returns that same instance on every later call.
 */
using Csla;
using System.Globalization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 字号集合
    /// </summary>
    public class DefaultFontSizeCollection : NameValueListBase<double, string>
    {
        private static DefaultFontSizeCollection _instance;

        private DefaultFontSizeCollection()
        {}

        public static DefaultFontSizeCollection Fetch()
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        // The data portal runs DataPortal_Fetch below. Only the first caller that
                        // still finds _instance null after taking the lock gets here.
                        _instance = DataPortal.Fetch<DefaultFontSizeCollection>();
                    }
                }
            }
            return _instance;
        }

#pragma warning disable RCS1213 // Remove unused member declaration.
        private void DataPortal_Fetch()
        {
            try
            {
                IsReadOnly = false;
                RaiseListChangedEvents = false;
                foreach (var size in FontSizeCollection.Instance)
                {
                    // Invariant culture keeps the text the same under every locale: the size 12 is
                    // keyed as the double 12.0 and shown as "12".
                    Add(new NameValuePair(size, size.ToString(CultureInfo.InvariantCulture)));
                }
            }
            finally
            {
                // Because this runs in finally, the list ends up read-only with notifications back
                // on even if filling it throws.
                IsReadOnly = true;
                RaiseListChangedEvents = true;
            }
        }
#pragma warning restore RCS1213 // Remove unused member declaration.
        private static readonly object Lock = new object();
    }
}
