/*
 * A CSLA name/value list of pulse widths from 0.1 to 1.5 in 0.1 steps, fifteen entries in all.
 */
using Csla;

namespace FenviDor.Components.DataSource
{
    public class PulseWidthCollection : NameValueListBase<double, string>
    {
        private static readonly int MinPulseWidth = 1;
        private static readonly int MaxPulseWidth = 15;
        private static readonly int IntervalPulseWidth = 1;


        private PulseWidthCollection()
        {
        }

        public static PulseWidthCollection Fetch()
        {
            return DataPortal.Fetch<PulseWidthCollection>();
        }

        private void DataPortal_Fetch()
        {
            // An integer counter from 1 to 15 drives the loop, so the step count is exact and does
            // not depend on adding up fractions.
            var min = MinPulseWidth;

            while (min <= MaxPulseWidth)
            {
                // The key and the text both come from counter × 0.1: for example, counter 7 gives
                // the text "0.7".
                Items.Add(new NameValuePair(min*0.1, (min*0.1).ToString("0.0")));
                min += IntervalPulseWidth;
            }
        }
    }
}
