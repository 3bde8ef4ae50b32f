/*
 * Plain settable properties describing video output options: on/off flags, compression, monitoring
 * and port types taken from record enums, a numeric source and fixed port, and register addresses
 * for control, channel switching, port and start/stop. No loading or saving logic is defined in
 * this class.
 */
using System;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class VideoOutputModel : ModelBaseModel
    {
        //是否启用视频输出

        public Boolean IsUseVideoOutput { get; set; }
        //压缩类型

        public HMI.VideoOutputCompressedTypeDto CompressedType { get; set; }
        //是否登记控制

        public Boolean IsRegisterControl { get; set; }
        //登记控制

        public AddressModel RegisterControl { get; set; }
        //视频源
        public Int32 VideoSource { get; set; }
        //监控系统

        public HMI.VideoOutputMonitoringSystemTypeDto MonitoringSystem { get; set; }
        //是否编码通道控制

        public Boolean IsChannelSwitchControl { get; set; }
        //编码通道控制

        public AddressModel ChannelSwitchControl { get; set; }
        //端口来源

        public HMI.VideoOutputPortTypeDto PortType { get; set; }
        //端口固定

        public Int32 PortFixed { get; set; }
        //端口寄存器

        public AddressModel PortRegister { get; set; }
        //开始停止标志

        public AddressModel StartAndStop { get; set; }
    }
}
