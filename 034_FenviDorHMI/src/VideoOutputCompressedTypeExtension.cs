/*
 * Maps the video output compression enum to and from its DTO counterpart; MJPEG is the only value
 * accepted in either direction.
 */
using System;

namespace FenviDor.HMI
{
    public static class VideoOutputCompressedTypeExtension
    {
        public static VideoOutputCompressedTypeDto ToDto(this VideoOutputCompressedType videoOutputCompressedType)
        {
            switch (videoOutputCompressedType)
            {
                case VideoOutputCompressedType.MJPEG:
                    return VideoOutputCompressedTypeDto.MJPEG;
                default:
                    // Any other value, including an undefined cast number, throws
                    // InvalidCastException. Its message ends with the enum type and its ToString
                    // text, so value 5 ends in ".5".
                    throw new InvalidCastException("unknown type:" +
                        videoOutputCompressedType.GetType() + "." + videoOutputCompressedType.ToString());
            }
        }

        public static VideoOutputCompressedType FromDto(this VideoOutputCompressedTypeDto videoOutputCompressedTypeDto)
        {
            switch (videoOutputCompressedTypeDto)
            {
                case VideoOutputCompressedTypeDto.MJPEG:
                    return VideoOutputCompressedType.MJPEG;
                default:
                    // Same rule in reverse: only MJPEG maps back, and everything else throws.
                    throw new InvalidCastException("unknown type:" +
                        videoOutputCompressedTypeDto.GetType() + "." + videoOutputCompressedTypeDto.ToString());
            }
        }
    }
}
