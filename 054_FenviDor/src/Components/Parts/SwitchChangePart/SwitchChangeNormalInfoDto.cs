using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 开关转换 常规信息 数据传输对象
    /// </summary>
    [DataContract(Name = "SwitchChangeNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeNormalInfoDto
    {
        #region 属性

        /// <summary>
        /// 开关转换类型
        /// </summary>
        [DataMember(Name = "SwitchChangeType", EmitDefaultValue = false)]
        public SwitchChangeTypeDto SwitchChangeType { get; set; }


        /// <summary>
        /// 读写地址是否不同
        /// </summary>
        [DataMember(Name = "IsReadAndWriteAddressDifferent", EmitDefaultValue = false)]
        public bool IsReadAndWriteAddressDifferent { get; set; }


        /// <summary>
        /// 开关连接字地址信息
        /// </summary>
        [DataMember(Name = "ReadWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto ReadWordAddress { get; set; }


        /// <summary>
        /// 开关的写地址相关信息
        /// </summary>
        [DataMember(Name = "WriteWordAddress", EmitDefaultValue = false)]
        public AddressInfoDto WriteWordAddress { get; set; }


        /// <summary>
        /// 开关连接位地址信息
        /// </summary>
        [DataMember(Name = "ReadBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto ReadBitAddress { get; set; }


        /// <summary>
        /// 开关连接位地址信息
        /// </summary>
        [DataMember(Name = "WriteBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto WriteBitAddress { get; set; }


        /// <summary>
        /// 是否跳过图素
        /// </summary>
        [DataMember(Name = "TabOrderIsEnabled", EmitDefaultValue = false)]
        public bool TabOrderIsEnabled { get; set; }


        /// <summary>
        /// 跳转/激活顺序
        /// </summary>
        [DataMember(Name = "TabOrder", EmitDefaultValue = false)]
        public int TabOrder { get; set; }


        /// <summary>
        /// 是否设定位键码
        /// </summary>
        [DataMember(Name = "MapkeyIsEnabled", EmitDefaultValue = false)]
        public bool MapkeyIsEnabled { get; set; }


        /// <summary>
        /// 位键码
        /// </summary>
        [DataMember(Name = "Mapkey", EmitDefaultValue = false)]
        public int Mapkey { get; set; }


        #endregion
    }
}
