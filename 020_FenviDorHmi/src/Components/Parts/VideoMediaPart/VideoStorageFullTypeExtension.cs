/*
 * Converts VideoStorageFullType to VideoStorageFullTypeDto and back for Remove and Stop, each
 * paired with its same-named member. The two methods are inverses over these two values, so Stop
 * goes to VideoStorageFullTypeDto.Stop and comes back as Stop.
 */
using System;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// メディア全て使用時に生成される拡張クラス
    /// </summary>
    public static class VideoStorageFullTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static VideoStorageFullTypeDto ToDto(this VideoStorageFullType videoStorageFullType)
        {
            // Any value other than Remove or Stop reaches default and throws, so no fallback
            // action is chosen for it.
            switch (videoStorageFullType)
            {
                case VideoStorageFullType.Remove:
                    return VideoStorageFullTypeDto.Remove;
                case VideoStorageFullType.Stop:
                    return VideoStorageFullTypeDto.Stop;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + videoStorageFullType.GetType() + "." +
                                videoStorageFullType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static VideoStorageFullType FromDto(this VideoStorageFullTypeDto videoStorageFullTypeDto)
        {
            switch (videoStorageFullTypeDto)
            {
                case VideoStorageFullTypeDto.Remove:
                    return VideoStorageFullType.Remove;
                case VideoStorageFullTypeDto.Stop:
                    return VideoStorageFullType.Stop;
                default:
                    // FromDto applies the same rule to unknown Dto values, putting the Dto type
                    // and value in the message.
                    throw new InvalidCastException(
                        "unknown type:" + videoStorageFullTypeDto.GetType() + "." + videoStorageFullTypeDto);
            }
        }
    }
}
