/*
 * Converts StreamingMediaFormat to StreamingMediaFormatDto and back, with MJPEG as the only listed
 * member, mapping to MJPEG on the other side. Every other value throws InvalidCastException in
 * both directions, so a new format must be added as a case in both methods before it can convert.
 */
using System;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 動画データ形式拡張クラス
    /// </summary>
    public static class StreamingMediaFormatExtension
    {
        
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static StreamingMediaFormatDto ToDto(this StreamingMediaFormat streamingMediaFormat)
        {
            // StreamingMediaFormat.MJPEG returns StreamingMediaFormatDto.MJPEG; anything else goes
            // straight to default.
            switch (streamingMediaFormat)
            {
                case StreamingMediaFormat.MJPEG:
                    return StreamingMediaFormatDto.MJPEG;
                default:

                    throw new InvalidCastException(
                        "unknown type:" + streamingMediaFormat.GetType() + "." +
                                streamingMediaFormat.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static StreamingMediaFormat FromDto(this StreamingMediaFormatDto streamingMediaFormatDto)
        {
            switch (streamingMediaFormatDto)
            {
                case StreamingMediaFormatDto.MJPEG:
                    return StreamingMediaFormat.MJPEG;

                default:
                    // The message gives the Dto type and the value text.
                    throw new InvalidCastException(
                        "unknown type:" + streamingMediaFormatDto.GetType() + "." + streamingMediaFormatDto);
            }
        }
    }
}
