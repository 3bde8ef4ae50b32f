/*
 * Converts separators between HistoryDataDateTimeSplit and HistoryDataDateTimeSplitDto, matching
 * Slash, Line and Dot by name in both directions. Both switches share those three cases, so a
 * round trip returns the starting value. Any other value throws InvalidCastException naming the
 * enum type and the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 历史数据图 年月日之间的分隔符  扩展方法类
    /// </summary>
    public static class HistoryDataDateTimeSplitExtension
    {
        public static HistoryDataDateTimeSplitDto ToDto(this HistoryDataDateTimeSplit historyDataDateTimeSplit)
        {
            switch (historyDataDateTimeSplit)
            {
                case HistoryDataDateTimeSplit.Slash:
                    return HistoryDataDateTimeSplitDto.Slash;
                case HistoryDataDateTimeSplit.Line:
                    return HistoryDataDateTimeSplitDto.Line;
                case HistoryDataDateTimeSplit.Dot:
                    return HistoryDataDateTimeSplitDto.Dot;
                default:
                    // Reached by any value outside Slash, Line and Dot, such as a number cast into
                    // the enum.
                    throw new System.InvalidCastException("unknown type:" + historyDataDateTimeSplit.GetType() +"."+historyDataDateTimeSplit);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto: HistoryDataDateTimeSplitDto.Dot returns HistoryDataDateTimeSplit.Dot,
        /// and an unmatched value throws rather than defaulting to Slash.
        /// </summary>
        public static HistoryDataDateTimeSplit FromDto(this HistoryDataDateTimeSplitDto historyDataDateTimeSplitDto)
        {
            switch (historyDataDateTimeSplitDto)
            {
                case HistoryDataDateTimeSplitDto.Slash:
                    return HistoryDataDateTimeSplit.Slash;
                case HistoryDataDateTimeSplitDto.Line:
                    return HistoryDataDateTimeSplit.Line;
                case HistoryDataDateTimeSplitDto.Dot:
                    return HistoryDataDateTimeSplit.Dot;
                default:
                    throw new System.InvalidCastException("unknown type:" + historyDataDateTimeSplitDto.GetType() + "." + historyDataDateTimeSplitDto);
            } // switch
        }
    }
}
