/*
 * Converts TrendChartQueryType to TrendChartQueryTypeDto and back for Time, Order and
 * RegisterControl, pairing members by name. ToDto and FromDto list the same three pairs, so
 * converting one way and back returns the original query type.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// トレンドグラフ問合せタイプ拡張クラス
    /// </summary>
    public static class TrendChartQueryTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartQueryTypeDto ToDto(this TrendChartQueryType trendChartQueryType)
        {
            // Each case returns immediately and there is no fallback, so an unlisted value cannot
            // quietly become Time or any other listed type; it reaches default and throws.
            switch (trendChartQueryType)
            {
                case TrendChartQueryType.Time:
                    return TrendChartQueryTypeDto.Time;
                case TrendChartQueryType.Order:
                    return TrendChartQueryTypeDto.Order;
                case TrendChartQueryType.RegisterControl:
                    return TrendChartQueryTypeDto.RegisterControl;

                default:
                    throw new InvalidCastException(
                        "unknown type:" + trendChartQueryType.GetType() + "." +
                                trendChartQueryType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartQueryType FromDto(this TrendChartQueryTypeDto trendChartQueryTypeDto)
        {
            switch (trendChartQueryTypeDto)
            {
                case TrendChartQueryTypeDto.Time:
                    return TrendChartQueryType.Time;
                case TrendChartQueryTypeDto.Order:
                    return TrendChartQueryType.Order;
                case TrendChartQueryTypeDto.RegisterControl:
                    return TrendChartQueryType.RegisterControl;

                default:
                    // Unknown Dto values throw InvalidCastException with the Dto type and value in
                    // the message, mirroring the failure path in ToDto.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartQueryTypeDto.GetType() + "." + trendChartQueryTypeDto);
            }
        }
    }
}
