/*
 * Provides the fixed list of date separator choices, pairing each DateSeparatorType key with the
 * character it shows. Fetch builds it through the data portal.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI
{
    [Serializable]
    public class DateSeparatorTypeCollection : NameValueListBase<DateSeparatorType, string>
    {
        private DateSeparatorTypeCollection()
        {
            // 防止直接初始化
        }

        public static DateSeparatorTypeCollection Fetch()
        {
            return DataPortal.Fetch<DateSeparatorTypeCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // Dot, Line and Slash map to ".", "-" and "/", in that order.
            Items.Add(new NameValuePair(DateSeparatorType.Dot, "."));
            Items.Add(new NameValuePair(DateSeparatorType.Line, "-"));
            Items.Add(new NameValuePair(DateSeparatorType.Slash, "/"));
        }
    }
}
