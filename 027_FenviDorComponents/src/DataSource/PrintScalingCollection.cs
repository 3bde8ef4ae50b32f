/*
 * A CSLA name/value list of print scale factors that starts at 0.1 and goes up in 0.1 steps to 5.
 */
using System;
using Csla;

namespace FenviDor.Components.DataSource
{
    public class PrintScalingCollection : NameValueListBase<double, string>
    {
        private PrintScalingCollection()
        {
        }

        public static PrintScalingCollection Fetch()
        {
            return DataPortal.Fetch<PrintScalingCollection>();
        }

        private void DataPortal_Fetch()
        {
            for (double i = 0.1; i <= 5; i += 0.1)
            {
                // Repeated adding of 0.1 drifts, so after three steps i is 0.30000000000000004.
                // The key is rounded to 0.3, and the text is formatted as "0.3".
                Items.Add(new NameValuePair(Math.Round(i, 1), i.ToString("0.0")));
            }
        }
    }
}
