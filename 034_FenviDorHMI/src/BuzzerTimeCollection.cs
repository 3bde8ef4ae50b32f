/*
 * Provides a fixed, read-only list of buzzer durations, each pairing a millisecond value stored as
 * a double with its display text. Fetch goes through the data portal, which calls DataPortal_Fetch
 * to fill the list.
 */
using Csla;

namespace FenviDor.HMI
{
    public class BuzzerTimeCollection : NameValueListBase<double, string>
    {
        private BuzzerTimeCollection()
        { }


        public static BuzzerTimeCollection Fetch()
        {
            return DataPortal.Fetch<BuzzerTimeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Nine entries are added in ascending order, from 50 ms to 1000 ms, and the last one
            // is labelled in seconds.
            Items.Add(new NameValuePair(50, "50mS"));
            Items.Add(new NameValuePair(75, "75mS"));
            Items.Add(new NameValuePair(100, "100mS"));
            Items.Add(new NameValuePair(150, "150mS"));
            Items.Add(new NameValuePair(200, "200mS"));
            Items.Add(new NameValuePair(300, "300mS"));
            Items.Add(new NameValuePair(500, "500mS"));
            Items.Add(new NameValuePair(800, "800mS"));
            Items.Add(new NameValuePair(1000, "1S"));
        }
    }

}
