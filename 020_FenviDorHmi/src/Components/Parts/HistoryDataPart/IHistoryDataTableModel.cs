/*
 * Describes one history table column. Unlike the other models here, every property has a setter,
 * so callers can change it after it is built.
 */
using System;
using System.Collections.Generic;

using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public interface IHistoryDataTableModel {
        bool IsUse { get; set; }
        HistoryDataTableTypes HistoryDataTableType { get; set; }
        /// <summary>
        /// Keyed by int; the setter lets the whole dictionary be replaced, not just its entries.
        /// </summary>
        Dictionary<int, string> TitleDescribeCollection { get; set; }
        Guid TitleTxtLibId { get; set; }
        string FontColor { get; set; }
        DataType DataType { get; set; }
        int Integer { get; set; }
        int Decimal { get; set; }
        bool IsUseLeadZero { get; set; }
        int WordCount { get; set; }
        int ChannelId { get; set; }
        bool IsUseLabel { get; set; }
    }
}
