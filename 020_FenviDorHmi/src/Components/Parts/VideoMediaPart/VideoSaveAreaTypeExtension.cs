/*
 * Converts VideoSaveAreaType to VideoSaveAreaTypeDto and back for five storage areas, SD and USB1
 * to USB4, pairing each with its same-named member. Matching goes by name, so USB3 maps to USB3
 * and not to a neighbouring slot, whatever numbers the enums use. ToDto and FromDto list the same
 * five pairs, so a round trip returns the original area.
 */
using System;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 動画保存先領域拡張クラス
    /// </summary>
    public static class VideoSaveAreaTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static VideoSaveAreaTypeDto ToDto(this VideoSaveAreaType videoSaveAreaType)
        {
            // An area added to VideoSaveAreaType needs a case here and in FromDto; until then it
            // throws when converted.
            switch (videoSaveAreaType)
            {
                case VideoSaveAreaType.SD:
                    return VideoSaveAreaTypeDto.SD;
                case VideoSaveAreaType.USB1:
                    return VideoSaveAreaTypeDto.USB1;
                case VideoSaveAreaType.USB2:
                    return VideoSaveAreaTypeDto.USB2;
                case VideoSaveAreaType.USB3:
                    return VideoSaveAreaTypeDto.USB3;
                case VideoSaveAreaType.USB4:
                    return VideoSaveAreaTypeDto.USB4;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + videoSaveAreaType.GetType() + "." +
                                videoSaveAreaType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static VideoSaveAreaType FromDto(this VideoSaveAreaTypeDto videoSaveAreaTypeDto)
        {
            switch (videoSaveAreaTypeDto)
            {
                case VideoSaveAreaTypeDto.SD:
                    return VideoSaveAreaType.SD;
                case VideoSaveAreaTypeDto.USB1:
                    return VideoSaveAreaType.USB1;
                case VideoSaveAreaTypeDto.USB2:
                    return VideoSaveAreaType.USB2;
                case VideoSaveAreaTypeDto.USB3:
                    return VideoSaveAreaType.USB3;
                case VideoSaveAreaTypeDto.USB4:
                    return VideoSaveAreaType.USB4;
                default:
                    // An unknown Dto area throws rather than being sent to SD or any other default
                    // location, and the message gives the Dto type and value.
                    throw new InvalidCastException(
                        "unknown type:" + videoSaveAreaTypeDto.GetType() + "." + videoSaveAreaTypeDto);
            }
        }
    }
}
