/*
 * Supplies a read-only list pairing two CalenderClocksType values with display format strings.
 * Fetch asks the CSLA data portal for an instance, and the portal then calls DataPortal_Fetch to
 * add the pairs in order.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [Serializable]
    public class CalenderClocksTypeCollection:NameValueListBase<CalenderClocksType,string>
    {
        private CalenderClocksTypeCollection()
        { }

        public static CalenderClocksTypeCollection Fetch()
        {
            return DataPortal.Fetch<CalenderClocksTypeCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(CalenderClocksType.AmPmTime, "HH:MM:SS"));
            this.Items.Add(new NameValuePair(CalenderClocksType.AmPmShortTime, "HH:MM"));
        }
    }
}
