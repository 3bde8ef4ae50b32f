/*
 * A CSLA name/value list of dot mark sizes: DataPortal.Fetch builds it through the private
 * constructor and fills it in DataPortal_Fetch.
 */
using System;
using Csla;

namespace FenviDor.Components.DataSource
{
    [Serializable]
    public class ChannelDotMarkSizeCollection :NameValueListBase<int, string>
    {
        private ChannelDotMarkSizeCollection()
        {
        }

        public static ChannelDotMarkSizeCollection Fetch()
        {
            return DataPortal.Fetch<ChannelDotMarkSizeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // This adds fifteen entries, 1 to 15, and each text is the number itself, for example
            // (3, "3").
            for (int i = 1; i < 16; i++)
            {
                Items.Add(new NameValuePair(i, i.ToString()));
            }
        }
    }
}
