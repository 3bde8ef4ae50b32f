/*
 * A CSLA name/value list of trend chart orientations, horizontal and then vertical. Each is
 * labelled by a localized resource string that StringParser resolves when DataPortal.Fetch runs
 * DataPortal_Fetch.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using System;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    [Serializable]
    public class TrendChartDirectionCollection : NameValueListBase<TrendChartDirectionType,string>
    {
        private TrendChartDirectionCollection()
        {
        }

        public static TrendChartDirectionCollection Fetch()
        {
            return DataPortal.Fetch<TrendChartDirectionCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TrendChartDirectionType.Horizontal,StringParser.Parse("${res:TrendChartHorOrientation}")));
            Items.Add(new NameValuePair(TrendChartDirectionType.Vertical, StringParser.Parse("${res:TrendChartVerOrientation}")));
        }
    }
}
