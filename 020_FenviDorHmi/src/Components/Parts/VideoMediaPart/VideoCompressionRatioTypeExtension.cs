/*
 * Maps VideoCompressionRatioType to VideoCompressionRatioTypeDto and back for High and Low,
 * matching by member name. Because only names are matched, High stays High in both directions
 * whatever numbers the two enums assign. ToDto followed by FromDto returns the starting value.
 */
using System;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 圧縮率拡張クラス
    /// </summary>
    public static class VideoCompressionRatioTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static VideoCompressionRatioTypeDto ToDto(this VideoCompressionRatioType videoCompressionRatioType)
        {
            // No case covers a third ratio, so any other value, including one cast from an
            // integer, reaches default and throws.
            switch (videoCompressionRatioType)
            {
                case VideoCompressionRatioType.High:
                    return VideoCompressionRatioTypeDto.High;
                case VideoCompressionRatioType.Low:
                    return VideoCompressionRatioTypeDto.Low;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + videoCompressionRatioType.GetType() + "." +
                                videoCompressionRatioType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static VideoCompressionRatioType FromDto(this VideoCompressionRatioTypeDto videoCompressionRatioTypeDto)
        {
            switch (videoCompressionRatioTypeDto)
            {
                case VideoCompressionRatioTypeDto.High:
                    return VideoCompressionRatioType.High;
                case VideoCompressionRatioTypeDto.Low:
                    return VideoCompressionRatioType.Low;
                default:
                    // The Dto side throws the same exception type, so callers can handle both
                    // directions with one catch for InvalidCastException.
                    throw new InvalidCastException(
                        "unknown type:" + videoCompressionRatioTypeDto.GetType() + "." + videoCompressionRatioTypeDto);
            }
        }
    }
}
