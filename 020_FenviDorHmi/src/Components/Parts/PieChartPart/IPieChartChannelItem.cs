/*
 * One pie-chart channel: its id and its text, keyed by an int with one string per key.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.PieChartPart
{
    public interface IPieChartChannelItem
    {
        int ChannelId { get; }
        Dictionary<int, string> ChannelText { get; }
    }
}
