/*
 * Read-only CSLA name-value list of time choices, created only through Fetch. Each key is a time
 * in tenths of a second, and each name is the time in seconds with an S suffix.
 */
using Csla;
using System;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class LagOrExcecutionTimeCollection : NameValueListBase<int, string>
    {
        #region Initialization

        private LagOrExcecutionTimeCollection()
        {
        }

        public static LagOrExcecutionTimeCollection Fetch()
        {
            return DataPortal.Fetch<LagOrExcecutionTimeCollection>();
        }

        #endregion

        #region Data Access

        private static readonly double MinTime = 0.1;
        private static readonly double MaxTime = 1.5;
        private static readonly double IntervalTime = 0.1;

        private void DataPortal_Fetch()
        {
            double i = Math.Round(MinTime, 1);
            while (i <= MaxTime)
            {
                Items.Add(new NameValuePair(Convert.ToInt32(i * 10), $"{i.ToString("0.0")}S"));
                // Rounding each step keeps the sum at one decimal, so 1.5 is reached exactly and
                // included; for 0.3 the pair is 3 and "0.3S".
                i = Math.Round(i + IntervalTime, 1);
            }
        }

        #endregion
    }
}
