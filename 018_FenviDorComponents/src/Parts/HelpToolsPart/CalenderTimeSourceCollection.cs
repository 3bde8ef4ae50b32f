/*
 * Supplies the fixed list of calendar time sources as CSLA name/value pairs, pairing each
 * CalenderTimeSourceType with a display text. Fetch goes through the data portal, which calls
 * DataPortal_Fetch to add three entries: system time, payment time and address time.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [Serializable]
    public class CalenderTimeSourceCollection : NameValueListBase<CalenderTimeSourceType, string>
    {
        #region 构造函数

        private CalenderTimeSourceCollection()
        {
        }
        #endregion

        #region 静态方法

        public static CalenderTimeSourceCollection Fetch()
        {
            return DataPortal.Fetch<CalenderTimeSourceCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(CalenderTimeSourceType.SystemTime, StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.CalendarAndTimeNormalView.SystemTime}")));
            Items.Add(new NameValuePair(CalenderTimeSourceType.PaymentTime, StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.CalendarAndTimeNormalView.PaymentTime}")));
            Items.Add(new NameValuePair(CalenderTimeSourceType.AddressTime, StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.CalendarAndTimeNormalView.AddressTime}")));
        }
        #endregion
    }
}
