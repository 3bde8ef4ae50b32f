/*
 * A CSLA name/value list of times from 0.1 to 1.5 seconds in 0.1-second steps, which makes fifteen
 * entries whose text looks like "0.5S".
 */
using System;
using Csla;

namespace FenviDor.Components.DataSource
{
    public class LagOrExcecutionTimeCollection : NameValueListBase<double, string>
    {
        private static readonly double MinTime = 0.1;
        private static readonly double MaxTime = 1.5;
        private static readonly double IntervalTime = 0.1;

        private LagOrExcecutionTimeCollection()
        {
        }

        public static LagOrExcecutionTimeCollection Fetch()
        {
            return DataPortal.Fetch<LagOrExcecutionTimeCollection>();
        }

        private void DataPortal_Fetch()
        {
            double min = Math.Round(MinTime, 1);

            while (min <= MaxTime)
            {
                Items.Add(new NameValuePair(min, min.ToString("0.0") + "S"));
                // Rounding after each step stops floating-point drift. Without it 0.1+0.1+0.1
                // would give 0.30000000000000004, and the keys would no longer match the
                // one-decimal values shown.
                min = Math.Round(min + IntervalTime, 1);
            }
        }
    }
}
