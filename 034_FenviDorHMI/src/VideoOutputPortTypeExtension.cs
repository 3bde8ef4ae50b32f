/*
 * Maps VideoOutputPortType to and from its DTO enum, Fixed to Fixed and Registers to Registers;
 * any other value throws InvalidCastException naming the type and the value.
 */
using System;

namespace FenviDor.HMI
{
    public static class VideoOutputPortTypeExtension
    {
        public static VideoOutputPortTypeDto ToDto(this VideoOutputPortType videoOutputPortType)
        {
            switch (videoOutputPortType)
            {
                case VideoOutputPortType.Fixed:
                    return VideoOutputPortTypeDto.Fixed;
                case VideoOutputPortType.Registers:
                    return VideoOutputPortTypeDto.Registers;
            }

            // Both directions throw the same way, so a bad value fails on save as well as on load.
            throw new InvalidCastException("unknown type:" + videoOutputPortType.GetType() + "." +
                                           videoOutputPortType);
        }

        public static VideoOutputPortType FromDto(this VideoOutputPortTypeDto videoOutputPortTypeDto)
        {
            switch (videoOutputPortTypeDto)
            {
                case VideoOutputPortTypeDto.Fixed:
                    return VideoOutputPortType.Fixed;
                case VideoOutputPortTypeDto.Registers:
                    return VideoOutputPortType.Registers;
            }

            throw new InvalidCastException("unknown type:" + videoOutputPortTypeDto.GetType() + "." +
                                           videoOutputPortTypeDto);
        }
    }
}
