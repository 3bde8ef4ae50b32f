using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    #region Using Directives
    using FenviDor.Models.HMI;

    #endregion

    /// <summary>
    /// 通用属性 NumericChar
    /// 实现NumericChar的通用属性
    /// </summary>
    [DataContract(Name = Consts.FSSchema.NumericCharCommonPropertyInfo, Namespace = DataContractConstants.Namespace)]
    public class NumericCharCommonPropertyInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 是否指定键盘图打开键
        /// </summary>
        [DataMember(Name = Consts.FSSchema.MapkeyIsEnabled, EmitDefaultValue = false)]
        public bool MapkeyIsEnabled { get; set; }

        /// <summary>
        /// 键盘图打开键
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Mapkey, EmitDefaultValue = false)]
        public int Mapkey { get; set; }

        /// <summary>
        /// 是否指定TAB顺序
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TabOrderIsEnabled, EmitDefaultValue = false)]
        public bool TabOrderIsEnabled { get; set; }

        /// <summary>
        /// TAB顺序
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TabOrder, EmitDefaultValue = false)]
        public int TabOrder { get; set; }

        /// <summary>
        /// 操作属性
        /// </summary>
        [DataMember(Name = Consts.FSSchema.OPAttrib, EmitDefaultValue = false)]
        public OperationAttribDto OPAttrib { get; set; }

        /// <summary>
        /// 读写地址是否分开
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsReadAndWriteAddressDifferent, EmitDefaultValue = false)]
        public bool IsReadAndWriteAddressDifferent { get; set; }

        /// <summary>
        /// 只是ASCII码
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsOnlyASCII, EmitDefaultValue = false)]
        public bool IsOnlyASCII { get; set; }

        /// <summary>
        /// 是否密码
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsPassWord, EmitDefaultValue = false)]
        public bool IsPassWord { get; set; }

        /// <summary>
        /// 是否交换各字符数据的高低位
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsExchangedHighAndLowBit, EmitDefaultValue = false)]
        public bool IsExchangedHighAndLowBit { get; set; }

        /// <summary>
        /// 是否Unicode
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUnicode, EmitDefaultValue = false)]
        public bool IsUnicode { get; set; }

        /// <summary>
        /// 读地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ReadAddress, EmitDefaultValue = false)]
        public AddressInfoDto ReadAddress { get; set; }

        /// <summary>
        /// 写地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.WriteAddress, EmitDefaultValue = false)]
        public AddressInfoDto WriteAddress { get; set; }

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseScrollBar, EmitDefaultValue = false)]
        public bool IsUseScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ScrollBarWidth, EmitDefaultValue = false)]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 是否使用触摸活动
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseTouchGesture, EmitDefaultValue = false)]
        public bool IsUseTouchGesture { get; set; }
        /// <summary>
        /// 版本标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Version, EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 是否交换GBK高低字节
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsGbExchangedHighAndLowBit, EmitDefaultValue = false, Order = 1)]
        public bool IsGbExchangedHighAndLowBit { get; set; }
        #endregion
    }
}
