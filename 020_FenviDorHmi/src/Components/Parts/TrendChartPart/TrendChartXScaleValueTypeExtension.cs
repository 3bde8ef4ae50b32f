/*
 * Converts TrendChartXScaleValueType to TrendChartXScaleValueTypeDto and back for UsePoint and
 * UseTime, each paired with its same-named member. ToDto followed by FromDto returns the original
 * value for both, and any other value throws in either direction.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Ⅹ軸目盛値タイプ拡張クラス
    /// </summary>
    public static class TrendChartXScaleValueTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartXScaleValueTypeDto ToDto(this TrendChartXScaleValueType trendChartXScaleValueType)
        {
            // Exactly two inputs convert; a value cast from an integer that neither member carries
            // goes to default.
            switch (trendChartXScaleValueType)
            {
                case TrendChartXScaleValueType.UsePoint:
                    return TrendChartXScaleValueTypeDto.UsePoint;
                case TrendChartXScaleValueType.UseTime:
                    return TrendChartXScaleValueTypeDto.UseTime;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + trendChartXScaleValueType.GetType() + "." +
                                trendChartXScaleValueType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartXScaleValueType FromDto(this TrendChartXScaleValueTypeDto trendChartXScaleValueTypeDto)
        {
            switch (trendChartXScaleValueTypeDto)
            {
                case TrendChartXScaleValueTypeDto.UsePoint:
                    return TrendChartXScaleValueType.UsePoint;
                case TrendChartXScaleValueTypeDto.UseTime:
                    return TrendChartXScaleValueType.UseTime;
                default:
                    // Unknown Dto values raise InvalidCastException instead of defaulting to
                    // UsePoint or UseTime, and the message holds the Dto type and the value text.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartXScaleValueTypeDto.GetType() + "." + trendChartXScaleValueTypeDto);
            }
        }
    }
}
