/*
 * Lists the simple channel models for the history display; IEnumerable gives no count or index.
 */
using System.Collections.Generic;

using Torvoto.Obdetor.Commons;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public interface IHistoryDataChannelDisplayModel {
        IEnumerable<ISimpleHistoryDataChannelModel> SimpleHistoryDataChannels { get; }
    }
}
