#region Using Directives

using System;
using System.Runtime.Serialization;

using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
#endregion

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 状态字选择器[静态]
    /// </summary>
    [DataContract(Name = Consts.FSSchema.SingleSelectorNormalInfo, Namespace = DataContractConstants.Namespace)]
    public class SingleSelectorNormalInfoDto
    {

        #region Public Properties

        /// <summary>
        /// 是否启用TAB排序
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TabOrderIsEnabled, EmitDefaultValue = false)]
        public bool TabOrderIsEnabled { get; set; }

        /// <summary>
        /// TAB排序
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TabOrder, EmitDefaultValue = false)]
        public int TabOrder { get; set; }

        /// <summary>
        /// 操作属性
        /// </summary>
        [DataMember(Name = Consts.FSSchema.StateAttribType, EmitDefaultValue = false)]
        public StateAttribTypeDto StateAttribType { get; set; }

        /// <summary>
        /// 指定是否具有滚动条
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseScrollBar, EmitDefaultValue = false)]
        public bool IsUseScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ScrollBarWidth, EmitDefaultValue = false)]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 是否指定触摸动作
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseTouchGesture, EmitDefaultValue = false)]
        public bool IsUseTouchGesture { get; set; }

        /// <summary>
        /// 数据源模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DataSourceRootType, EmitDefaultValue = false)]
        public DataSourceRootTypeDto DataSourceRootType { get; set; }

        /// <summary>
        /// 读取地址和写地址是否分开
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsReadAndWriteAddressDifferent, EmitDefaultValue = false)]
        public bool IsReadAndWriteAddressDifferent { get; set; }

        /// <summary>
        /// 是否指定写控制
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsWriteControlEnable, EmitDefaultValue = false)]
        public bool IsWriteControlEnable { get; set; }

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
        /// 授权读写地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.AuthorizedReadWriteAddress, EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto AuthorizedReadWriteAddress { get; set; }

        /// <summary>
        /// 写控制地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.WriteControlAddress, EmitDefaultValue = false)]
        public AddressInfoDto WriteControlAddress { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Version, EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 样本OID
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SampleId, EmitDefaultValue = false, Order = 2)]
        public Guid? SampleId { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DateFormat, EmitDefaultValue = false)]
        public DateFormatDto DateFormat { get; set; }

        /// <summary>
        /// 日期分割符
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DateSeparator, EmitDefaultValue = false)]
        public DateSeparatorDto DateSeparator { get; set; }

        /// <summary>
        /// 是否显示四位年
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DisplayFourDigitYear, EmitDefaultValue = false)]
        public bool DisplayFourDigitYear { get; set; }

        /// <summary>
        /// 配方标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.RecipeId, EmitDefaultValue = false)]
        public Guid RecipeId { get; set; }

        /// <summary>
        /// 联合键
        /// </summary>
        [DataMember(Name = Consts.FSSchema.UnionKey, EmitDefaultValue = false)]
        public string UnionKey { get; set; }

        /// <summary>
        /// 数据源地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DataSourceAddress, EmitDefaultValue = false)]
        public AddressInfoDto DataSourceAddress { get; set; }

        /// <summary>
        /// 指定是否为输入地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsEnterAddress, EmitDefaultValue = false)]
        public bool IsEnterAddress { get; set; }

        #endregion

    }
}
