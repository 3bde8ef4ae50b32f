/*
 * Converts the monitoring system enum to and from its DTO enum, PAL to PAL and NTSC to NTSC, in
 * both directions. Any other value, such as an integer cast to the enum, throws
 * InvalidCastException with a message made of "unknown type:", the enum's type name, a dot and the
 * value.
 */
using System;

namespace FenviDor.HMI
{
    public static class VideoOutputMonitoringSystemTypeExtension
    {
        public static VideoOutputMonitoringSystemTypeDto ToDto(
            this VideoOutputMonitoringSystemType videoOutputMonitoringSystemType)
        {
            switch (videoOutputMonitoringSystemType)
            {
                case VideoOutputMonitoringSystemType.PAL:
                    return VideoOutputMonitoringSystemTypeDto.PAL;
                case VideoOutputMonitoringSystemType.NTSC:
                    return VideoOutputMonitoringSystemTypeDto.NTSC;
            }

            // Example: an undefined value such as 7 ends the message with the type name followed
            // by ".7".
            throw new InvalidCastException("unknown type:" + videoOutputMonitoringSystemType.GetType() + "." +
                                           videoOutputMonitoringSystemType);
        }

        public static VideoOutputMonitoringSystemType FromDto(
            this VideoOutputMonitoringSystemTypeDto videoOutputMonitoringSystemTypeDto)
        {
            switch (videoOutputMonitoringSystemTypeDto)
            {
                case VideoOutputMonitoringSystemTypeDto.PAL:
                    return VideoOutputMonitoringSystemType.PAL;
                case VideoOutputMonitoringSystemTypeDto.NTSC:
                    return VideoOutputMonitoringSystemType.NTSC;
            }

            throw new InvalidCastException("unknown type:" + videoOutputMonitoringSystemTypeDto.GetType() + "." +
                                           videoOutputMonitoringSystemTypeDto);
        }
    }
}
