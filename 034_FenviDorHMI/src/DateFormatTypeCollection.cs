/*
 * Provides the fixed list of date format choices, pairing each DateFormatType key with its display
 * pattern. It is filled once in DataPortal_Fetch and read through the static Fetch.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI
{
    [Serializable]
    public class DateFormatTypeCollection : NameValueListBase<DateFormatType, string>
    {
        /// <summary>
        /// Private, so instances come only from Fetch through the data portal.
        /// </summary>
        private DateFormatTypeCollection()
        {
        }

        public static DateFormatTypeCollection Fetch()
        {
            return DataPortal.Fetch<DateFormatTypeCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // Items appear in the order they are added here, so the list shows MM*DD first and
            // YY*MM*DD last.
            Items.Add(new NameValuePair(DateFormatType.MMDD, "MM*DD"));
            Items.Add(new NameValuePair(DateFormatType.DDMM, "DD*MM"));
            Items.Add(new NameValuePair(DateFormatType.DD, "DD"));
            Items.Add(new NameValuePair(DateFormatType.DDMMYY, "DD*MM*YY"));
            Items.Add(new NameValuePair(DateFormatType.MMDDYY, "MM*DD*YY"));
            Items.Add(new NameValuePair(DateFormatType.YYMMDD, "YY*MM*DD"));
        }
    }
}
