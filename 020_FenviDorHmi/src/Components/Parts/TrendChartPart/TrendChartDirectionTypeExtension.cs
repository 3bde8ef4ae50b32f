/*
 * Converts TrendChartDirectionType to TrendChartDirectionTypeDto and back across ten members:
 * LeftToRight, RightToLeft, UpToDown, DownToUp, Horizontal, Vertical, Up, Down, Left and Right.
 * Each member maps to the member with the same name and never to a related one, so Up stays Up
 * rather than becoming UpToDown or Vertical. ToDto and FromDto list the same ten pairs, so each is
 * the inverse of the other for these members.
 */
using System;
using FenviDor.Components.Parts.TrendChartPart;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart
{
    /// <summary>
    /// トレンドグラフの方向タイプ拡張クラス
    /// </summary>
    public static class TrendChartDirectionTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TrendChartDirectionTypeDto ToDto(this TrendChartDirectionType trendChartDirectionType)
        {
            // Adding a direction means adding a case here and in FromDto. If one of the two is
            // left out, that direction throws on that side only, while the other side keeps
            // converting it.
            switch (trendChartDirectionType)
            {
                case TrendChartDirectionType.LeftToRight:
                    return TrendChartDirectionTypeDto.LeftToRight;
                case TrendChartDirectionType.RightToLeft:
                    return TrendChartDirectionTypeDto.RightToLeft;
                case TrendChartDirectionType.UpToDown:
                    return TrendChartDirectionTypeDto.UpToDown;
                case TrendChartDirectionType.DownToUp:
                    return TrendChartDirectionTypeDto.DownToUp;
                case TrendChartDirectionType.Horizontal:
                    return TrendChartDirectionTypeDto.Horizontal;
                case TrendChartDirectionType.Vertical:
                    return TrendChartDirectionTypeDto.Vertical;
                case TrendChartDirectionType.Up:
                    return TrendChartDirectionTypeDto.Up;
                case TrendChartDirectionType.Down:
                    return TrendChartDirectionTypeDto.Down;
                case TrendChartDirectionType.Left:
                    return TrendChartDirectionTypeDto.Left;
                case TrendChartDirectionType.Right:
                    return TrendChartDirectionTypeDto.Right;
                default:
                    // Out-of-range values end here, such as an integer cast to the enum that no
                    // member names. The message gives the enum type followed by the value's
                    // ToString text.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartDirectionType.GetType() + "." +
                                trendChartDirectionType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TrendChartDirectionType FromDto(this TrendChartDirectionTypeDto trendChartDirectionTypeDto)
        {
            switch (trendChartDirectionTypeDto)
            {
                case TrendChartDirectionTypeDto.LeftToRight:
                    return TrendChartDirectionType.LeftToRight;
                case TrendChartDirectionTypeDto.RightToLeft:
                    return TrendChartDirectionType.RightToLeft;
                case TrendChartDirectionTypeDto.UpToDown:
                    return TrendChartDirectionType.UpToDown;
                case TrendChartDirectionTypeDto.DownToUp:
                    return TrendChartDirectionType.DownToUp;
                case TrendChartDirectionTypeDto.Horizontal:
                    return TrendChartDirectionType.Horizontal;
                case TrendChartDirectionTypeDto.Vertical:
                    return TrendChartDirectionType.Vertical;
                case TrendChartDirectionTypeDto.Up:
                    return TrendChartDirectionType.Up;
                case TrendChartDirectionTypeDto.Down:
                    return TrendChartDirectionType.Down;
                case TrendChartDirectionTypeDto.Left:
                    return TrendChartDirectionType.Left;
                case TrendChartDirectionTypeDto.Right:
                    return TrendChartDirectionType.Right;
                default:
                    // The same rule holds on the Dto side: a TrendChartDirectionTypeDto outside
                    // the ten listed members throws rather than being mapped to a default
                    // direction.
                    throw new InvalidCastException(
                        "unknown type:" + trendChartDirectionTypeDto.GetType() + "." + trendChartDirectionTypeDto);
            }
        }
    }
}
