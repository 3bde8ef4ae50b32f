/*
 * Supplies a read-only list pairing each of three CalenderDateType values with its date pattern
 * text, loaded through the CSLA data portal.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日期格式集合
    /// </summary>
    [Serializable]
    public class CalenderDateTypeCollection:NameValueListBase<CalenderDateType,string>
    {

        /// <summary>
        /// The constructor is private so instances come only from Fetch, which the data portal
        /// builds by reflection before calling DataPortal_Fetch.
        /// </summary>
        private CalenderDateTypeCollection()
        { }
        public static CalenderDateTypeCollection Fetch()
        {
            return DataPortal.Fetch<CalenderDateTypeCollection>();
        }
        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(CalenderDateType.YYMMDD, "YY*MM*DD"));
            this.Items.Add(new NameValuePair(CalenderDateType.MMDDYY, "MM*DD*YY"));
            this.Items.Add(new NameValuePair(CalenderDateType.DDMMYY, "DD*MM*YY"));
        }
    }
}
