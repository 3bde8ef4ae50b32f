/*
 * History data settings: a data source Guid, pause, browser and column-hidden addresses, where the
 * latter two follow their Use flags, the table column collection, IsUseLable, EachPipeNum and a
 * browse mode.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public interface IHistoryDataNormalModel {
        Guid DataSourceId { get; }
        IWritableAddress PauseAddress { get; }
        bool UseBrowserReg { get; }
        IWritableAddress BrowserAddress { get; }
        bool UseHiddenReg { get; }
        IWritableAddress ColumnHiddenAddress { get; }
        IEnumerable<IHistoryDataTableModel> HistoryDataTableCollection { get; }
        bool IsUseLable { get; }
        int EachPipeNum { get; }
        IBrowseMode BrowseMode { get; }
    }
}
