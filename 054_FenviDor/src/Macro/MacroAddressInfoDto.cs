using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Models.HMI;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏地址信息
    /// </summary>
    [DataContract(Name = "MacroAddressInfo", Namespace = DataContractConstants.Namespace), Serializable]
    public class MacroAddressInfoDto
    {
        /// <summary>
        /// 地址类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressType")]
        public AddressTypeDto AddressType { get; set; }

        /// <summary>
        /// 位变量
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "BitAddress")]
        public AddressInfoDto BitAddress { get; set; }

        /// <summary>
        /// 字变量
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "WordAddress")]
        public AddressInfoDto WordAddress { get; set; }

        /// <summary>
        /// 变量名称
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 地址索引
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressIndex")]
        public int AddressIndex { get; set; }

        /// <summary>
        /// 引用计数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ReferenceCount")]
        public int ReferenceCount { get; set; }
    }
}
