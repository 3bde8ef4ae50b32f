/*
 * Maps TrendChartDisplayType to TrendChartDisplayTypeDto and back for History and Immediate, each
 * to its same-named member. The two methods are inverses for these two values, and any other value
 * throws InvalidCastException on either side.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// トレンドグラフ表示タイプ
    /// </summary>
    public static class TrendChartDisplayTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartDisplayTypeDto ToDto(this TrendChartDisplayType trendChartDisplayType)
        {
            // No case handles a value other than History and Immediate, so a member added to the
            // enum without a case here throws when converted.
            switch (trendChartDisplayType)
            {
                case TrendChartDisplayType.History:
                    return TrendChartDisplayTypeDto.History;
                case TrendChartDisplayType.Immediate:
                    return TrendChartDisplayTypeDto.Immediate;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + trendChartDisplayType.GetType() + "." +
                                trendChartDisplayType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartDisplayType FromDto(this TrendChartDisplayTypeDto trendChartDisplayTypeDto)
        {
            switch (trendChartDisplayTypeDto)
            {
                case TrendChartDisplayTypeDto.History:
                    return TrendChartDisplayType.History;
                case TrendChartDisplayTypeDto.Immediate:
                    return TrendChartDisplayType.Immediate;
                default:
                    // The message names TrendChartDisplayTypeDto and the offending value, so the
                    // log shows which direction of the conversion failed.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartDisplayTypeDto.GetType() + "." + trendChartDisplayTypeDto);
            }
        }
    }
}
