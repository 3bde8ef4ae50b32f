/*
 * Supplies a read-only list pairing two CalenderTimeType values with time pattern text. Fetch goes
 * through the CSLA data portal, which runs DataPortal_Fetch.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 时间显示格式集合
    /// </summary>
    [Serializable]
    public class CalenderTimeTypeCollection:NameValueListBase<CalenderTimeType,string>
    {
        private CalenderTimeTypeCollection()
        { }
        public static CalenderTimeTypeCollection Fetch()
        {
            return DataPortal.Fetch<CalenderTimeTypeCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // The order of these calls sets the list order, so HHMMSS is listed before HHMM.
            this.Items.Add(new NameValuePair(CalenderTimeType.HHMMSS, "HH:MM:SS"));
            this.Items.Add(new NameValuePair(CalenderTimeType.HHMM, "HH:MM"));

        }

    }
}
