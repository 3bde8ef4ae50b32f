/*
 * Maps TrendChartYScaleValueType to TrendChartYScaleValueTypeDto and back for Channel and Custom,
 * matching members by name. The two methods mirror each other, so Custom converts to
 * TrendChartYScaleValueTypeDto.Custom and comes back as Custom unchanged.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Y軸目盛値タイプ拡張クラス
    /// </summary>
    public static class TrendChartYScaleValueTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartYScaleValueTypeDto ToDto(this TrendChartYScaleValueType trendChartYScaleValueType)
        {
            // Only Channel and Custom convert, and there is no fallback, so an unlisted value
            // never silently becomes Channel.
            switch (trendChartYScaleValueType)
            {
                case TrendChartYScaleValueType.Channel:
                    return TrendChartYScaleValueTypeDto.Channel;
                case TrendChartYScaleValueType.Custom:
                    return TrendChartYScaleValueTypeDto.Custom;
                default:
                    // The message concatenates "unknown type:", the enum type from GetType() and
                    // the value's ToString text, separated by a dot.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartYScaleValueType.GetType() + "." +
                                trendChartYScaleValueType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartYScaleValueType FromDto(this TrendChartYScaleValueTypeDto trendChartYScaleValueTypeDto)
        {
            switch (trendChartYScaleValueTypeDto)
            {
                case TrendChartYScaleValueTypeDto.Channel:
                    return TrendChartYScaleValueType.Channel;
                case TrendChartYScaleValueTypeDto.Custom:
                    return TrendChartYScaleValueType.Custom;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + trendChartYScaleValueTypeDto.GetType() + "." + trendChartYScaleValueTypeDto);
            }
        }
    }
}
