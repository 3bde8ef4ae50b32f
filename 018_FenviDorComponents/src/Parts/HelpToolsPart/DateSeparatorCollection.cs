/*
 * Supplies a read-only list mapping each DateSeparator value to its character. Fetch obtains it
 * through the CSLA data portal, which fills it in DataPortal_Fetch.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日期分隔符集合
    /// </summary>
    [Serializable]
    public class DateSeparatorCollection : NameValueListBase<DateSeparator, string>
    {
        private DateSeparatorCollection()
        { }

        public static DateSeparatorCollection Fetch()
        {
            return DataPortal.Fetch<DateSeparatorCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // The pairs are listed in this order: Dot ".", Line "-", Slash "/".
            this.Items.Add(new NameValuePair(DateSeparator.Dot, "."));
            this.Items.Add(new NameValuePair(DateSeparator.Line, "-"));
            this.Items.Add(new NameValuePair(DateSeparator.Slash, "/"));
        }
    }
}
