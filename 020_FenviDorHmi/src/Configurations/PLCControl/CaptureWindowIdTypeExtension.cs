using System;

namespace FenviDor.Hmi.Configurations.PLCControl
{
    /// <summary>
    ///     截取画面编号来源与 Dto 之间的转换
    /// </summary>
    public static class CaptureWindowIdTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static CaptureWindowIdTypeDto ToDto(this CaptureWindowIdType captureWindowIdType)
        {
            switch (captureWindowIdType)
            {
                case CaptureWindowIdType.CurrentWindow:
                    return CaptureWindowIdTypeDto.CurrentWindow;
                case CaptureWindowIdType.PlcWindow:
                    return CaptureWindowIdTypeDto.PlcWindow;
                case CaptureWindowIdType.SelectedWindow:
                    return CaptureWindowIdTypeDto.SelectedWindow;
                default:
                    throw new InvalidCastException("unknown type:" + captureWindowIdType.GetType() + "." + captureWindowIdType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static CaptureWindowIdType FromDto(this CaptureWindowIdTypeDto captureWindowIdTypeDto)
        {
            switch (captureWindowIdTypeDto)
            {
                case CaptureWindowIdTypeDto.CurrentWindow:
                    return CaptureWindowIdType.CurrentWindow;
                case CaptureWindowIdTypeDto.PlcWindow:
                    return CaptureWindowIdType.PlcWindow;
                case CaptureWindowIdTypeDto.SelectedWindow:
                    return CaptureWindowIdType.SelectedWindow;
                default:
                    throw new InvalidCastException("unknown type:" + captureWindowIdTypeDto.GetType() + "." + captureWindowIdTypeDto);
            }
        }
    }
}
