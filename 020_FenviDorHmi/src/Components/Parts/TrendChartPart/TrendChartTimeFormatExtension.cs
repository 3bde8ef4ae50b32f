/*
 * Converts TrendChartTimeFormat to TrendChartTimeFormatDto and back for Hour_Min, Hour_Min_Sec,
 * Min_Sec and TimeSpan, each paired with its same-named member. Only names are matched, so the
 * mapping holds whatever numbers the two enums give these members. The two switches are inverses
 * over the four formats: Min_Sec becomes TrendChartTimeFormatDto.Min_Sec, and FromDto turns that
 * back into Min_Sec.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// トレンドグラフ時間形式の拡張クラス
    /// </summary>
    public static class TrendChartTimeFormatExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartTimeFormatDto ToDto(this TrendChartTimeFormat trendChartTimeFormat)
        {
            // A format added to TrendChartTimeFormat needs a case here and one in FromDto before
            // it converts in both directions.
            switch (trendChartTimeFormat)
            {
                case TrendChartTimeFormat.Hour_Min:
                    return TrendChartTimeFormatDto.Hour_Min;
                case TrendChartTimeFormat.Hour_Min_Sec:
                    return TrendChartTimeFormatDto.Hour_Min_Sec;
                case TrendChartTimeFormat.Min_Sec:
                    return TrendChartTimeFormatDto.Min_Sec;
                case TrendChartTimeFormat.TimeSpan:
                    return TrendChartTimeFormatDto.TimeSpan;
                default:
                    // Formats outside the four named ones throw, so no default format is ever
                    // saved in their place.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartTimeFormat.GetType() + "." +
                                trendChartTimeFormat.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartTimeFormat FromDto(this TrendChartTimeFormatDto trendChartTimeFormatDto)
        {
            switch (trendChartTimeFormatDto)
            {
                case TrendChartTimeFormatDto.Hour_Min:
                    return TrendChartTimeFormat.Hour_Min;
                case TrendChartTimeFormatDto.Hour_Min_Sec:
                    return TrendChartTimeFormat.Hour_Min_Sec;
                case TrendChartTimeFormatDto.Min_Sec:
                    return TrendChartTimeFormat.Min_Sec;
                case TrendChartTimeFormatDto.TimeSpan:
                    return TrendChartTimeFormat.TimeSpan;
                default:
                    // The Dto side follows the same rule: a value outside the four listed formats
                    // throws InvalidCastException naming the Dto type and the value.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartTimeFormatDto.GetType() + "." + trendChartTimeFormatDto);
            }
        }
    }
}
