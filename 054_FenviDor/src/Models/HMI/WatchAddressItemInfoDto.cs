using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Model;
using FenviDor.WatchAddress;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 监控点信息
    /// </summary>
    [DataContract(Name = "WatchAddressItemInfo", Namespace = DataContractConstants.Namespace)]
    public class WatchAddressItemInfoDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 监控地址
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressInfo")]
        public AddressInfoDto AddressInfo { get; set; }

        /// <summary>
        /// 数值类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DataType")]
        public NumericCharDataTypeDto DataType { get; set; }

        /// <summary>
        /// 整数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IntegerValue")]
        public byte IntegerValue { get; set; }

        /// <summary>
        /// 小数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DecimalValue")]
        public byte DecimalValue { get; set; }

        /// <summary>
        /// 是否显示正号
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsShowPlus")]
        public bool IsShowPlus { get; set; }

        /// <summary>
        /// 是否显示启动0
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsShowBeforeZero")]
        public bool IsShowBeforeZero { get; set; }

        /// <summary>
        ///     版本号，默认值是0.
        ///     <para>Version == 1：表示前面机种专用区域的高低位交换操作是允许的；</para>
        ///     <para>Version >= 2：表示前面机种专用区域的高低位交换操作是禁止的，如果想让某一个监控地址点实现高低位交换功能，
        ///     那么请钩选地址类型为[长整数/实数]下的[高低位交换]选项！！</para>
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        ///     监控点地址的数据类型
        ///     <para>因为添加了专门的高低位交换操作区域，所以将可能用到的全部数据类型都放到此创建的数据类型区域中；</para>
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public WatchAddressDataTypeDto NewDataType { get; set; }

        /// <summary>
        ///     是否是UNICODE格式，作用于监控地址：字符串显示
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public bool IsUnicode { get; set; }

        /// <summary>
        ///     是否是ASSIC码格式，作用于监控地址：字符串显示
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public bool IsAscII { get; set; }

        /// <summary>
        ///     监控地址：字符串显示时的字个数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public int WordCount { get; set; }
    }
}
