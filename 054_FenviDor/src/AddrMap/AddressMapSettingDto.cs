using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.AddrMap
{
    /// <summary>
    /// 地址映射设置 属性面板
    /// </summary>
    [DataContract(Name = "AddressMapSetting", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class AddressMapSettingDto
    {
        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(Name = "Description", EmitDefaultValue = false)]
        public string Description { get; set; }
        /// <summary>
        /// 地址类型
        /// </summary>
        [DataMember(Name = "AddressType", EmitDefaultValue = false)]
        public AddressTypeDto AddressType { get; set; }

        /// <summary>
        /// 读写方式
        /// </summary>
        [DataMember(Name = "ReadWriteType", EmitDefaultValue = false)]
        public ReadWriteTypeDto ReadWriteType { get; set; }

        /// <summary>
        ///主EDIT 
        /// </summary>
        [DataMember(Name = "RegId", EmitDefaultValue = false)]
        public uint RegId { get; set; }


        /// <summary>
        ///从机块 
        /// </summary>
        [DataMember(Name = "MainAddress", EmitDefaultValue = false)]
        public int MainAddress { get; set; }


        /// <summary>
        ///长度
        /// </summary>
        [DataMember(Name = "Length", EmitDefaultValue = false)]
        public int Length { get; set; }


        /// <summary>
        ///从机地址 
        /// </summary>
        [DataMember(Name = "MapAddress", EmitDefaultValue = false)]
        public AddressDto MapAddress { get; set; }

        /// <summary>
        ///WORD 传输字节顺序  
        /// </summary>
        [DataMember(Name = "WordByteOrder", EmitDefaultValue = false)]
        public int WordByteOrder { get; set; }

        /// <summary>
        ///DWORD 传输字节顺序 
        /// </summary>
        [DataMember(Name = "DWordByteOrder", EmitDefaultValue = false)]
        public int DWordByteOrder { get; set; }

        /// <summary>
        ///组ID 
        /// </summary>
        [DataMember(Name = "AddrMapId", EmitDefaultValue = false)]
        public int AddrMapId { get; set; }
    }
}
