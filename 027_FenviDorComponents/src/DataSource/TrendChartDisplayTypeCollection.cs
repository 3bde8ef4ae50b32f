/*
 * A CSLA name/value list of trend chart display modes, immediate and history, with localized
 * labels.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.DataSource
{
    public class TrendChartDisplayTypeCollection : NameValueListBase<TrendChartDisplayType, string>
    {
        /// <summary>
        /// This class has no private constructor, so it can also be created with new. Such an
        /// instance stays empty, because DataPortal_Fetch runs only through DataPortal.Fetch.
        /// </summary>
        public static TrendChartDisplayTypeCollection Fetch()
        {
            return DataPortal.Fetch<TrendChartDisplayTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TrendChartDisplayType.Immediate,StringParser.Parse("${res:Components.Parts.TrendChartPart.TrendChartNormalView.Immediate}")));
            Items.Add(new NameValuePair(TrendChartDisplayType.History, StringParser.Parse("${res:Components.Parts.TrendChartPart.TrendChartNormalView.History}")));
        }
    }
}
