/*
 * Device connection kind in the data contract; Serial is 0 and so the default, and a stored
 * EtherNet string must match that exact capitalization to read back.
 */
using System.Runtime.Serialization;

namespace FenviDor.DeviceTag
{
    [DataContract(Name = "HmiDeviceType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HmiDeviceTypeDto
    {
        /// <summary>
        /// 串口
        /// </summary>
        [EnumMember(Value = "Serial")] Serial,
        /// <summary>
        /// 以太网
        /// </summary>
        [EnumMember(Value = "EtherNet")] EtherNet
    }

}
