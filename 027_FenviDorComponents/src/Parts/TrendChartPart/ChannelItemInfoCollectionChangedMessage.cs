/*
 * Message that carries a trend chart channel item collection whose contents changed.
 */
using FenviDor.HMI;
namespace FenviDor.Components.Parts.TrendChartPart
{
    public class ChannelItemInfoCollectionChangedMessage
    {
        public TrendChartChannelItemInfoCollection ChannelItemInfoCollection { get; set; }
    }
}
