#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#endregion

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 状态字选择器[设置]
    /// </summary>
    [DataContract(Name = Consts.FSSchema.SingleSelectorSettingInfo, Namespace = DataContractConstants.Namespace)]
    public class SingleSelectorSettingInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 当前数据源模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.CurrentDataSourceRootType, EmitDefaultValue = false)]
        public DataSourceRootTypeDto CurrentDataSourceRootType { get; set; }

        /// <summary>
        /// 项目数
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ItemCount, EmitDefaultValue = false)]
        public int ItemCount { get; set; }

        /// <summary>
        /// 行间隔
        /// </summary>		
        [DataMember(Name = Consts.FSSchema.RowLineSpace, EmitDefaultValue = false)]
        public int RowLineSpace { get; set; }

        /// <summary>
        /// 选定颜色
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SelectedColor, EmitDefaultValue = false)]
        public string SelectedColor { get; set; }

        /// <summary>
        ///  背景颜色
        /// </summary>
        [DataMember(Name = Consts.FSSchema.BackColor, EmitDefaultValue = false)]
        public string BackColor { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [DataMember(Name = Consts.FSSchema.BorderColor, EmitDefaultValue = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// 弹窗类型
        /// </summary>
        [DataMember(Name = Consts.FSSchema.PopupType, EmitDefaultValue = false)]
        public PopupTypeDto PopupType { get; set; }

        /// <summary>
        /// 是否指定边框
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUsedSelectionBox, EmitDefaultValue = false)]
        public bool IsUsedSelectionBox { get; set; }

        /// <summary>
        /// 边框模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SelectionBoxType, EmitDefaultValue = false)]
        public SelectionBoxTypeDto SelectionBoxType { get; set; }

        /// <summary>
        /// 排列方向
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ArrangeDirectionType, EmitDefaultValue = false)]
        public ArrangeDirectionTypeDto ArrangeDirectionType { get; set; }

        /// <summary>
        /// 列数
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ColumnLinesNum, EmitDefaultValue = false)]
        public int ColumnLinesNum { get; set; }

        /// <summary>
        /// 列之间间隔象素
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ColumnLineSpace, EmitDefaultValue = false)]
        public int ColumnLineSpace { get; set; }

        /// <summary>
        /// 文本来源种类
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TextSourceUsingType, EmitDefaultValue = false)]
        public SingleSelectorTextSourceTypeDto TextSourceUsingType { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Language, EmitDefaultValue = false)]
        public int Language { get; set; }

        /// <summary>
        /// 文本库标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TextLibId, EmitDefaultValue = false)]
        public Guid TextLibId { get; set; }

        /// <summary>
        /// 是否指定多状态溢出标志
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsDecisionTagOverflow, EmitDefaultValue = false)]
        public bool IsDecisionTagOverflow { get; set; }

        /// <summary>
        /// 状态字集合
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SingleSelectorStateInfos, EmitDefaultValue = false)]
        public List<SingleSelectorStateInfoDto> SingleSelectorStateInfos { get; set; }

        /// <summary>
        /// 非法输入值的种类
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SingleSelectorIllegalInputType, EmitDefaultValue = false)]
        public SingleSelectorIllegalInputTypeDto SingleSelectorIllegalInputType { get; set; }

        /// <summary>
        /// 是否启用异常提示
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsErrorNotice, EmitDefaultValue = false)]
        public bool IsErrorNotice { get; set; }

        /// <summary>
        /// 异常地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ErrorAddress, EmitDefaultValue = false)]
        public AddressInfoDto ErrorAddress { get; set; }

        /// <summary>
        /// 指定是否使用显示控制
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseEnableControlAddress, EmitDefaultValue = false)]
        public bool IsUseEnableControlAddress { get; set; }

        /// <summary>
        /// 显示控制
        /// </summary>
        [DataMember(Name = Consts.FSSchema.EnableControlAddress, EmitDefaultValue = false)]
        public AddressInfoDto EnableControlAddress { get; set; }

        /// <summary>
        /// 语言独立
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsLanguageIndependent, EmitDefaultValue = false, Order = 1)]
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 字体
        /// </summary>
        [DataMember(Name = Consts.FSSchema.FontInfo, EmitDefaultValue = false, Order = 2)]
        public FontInfoDto FontInfo { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Version, EmitDefaultValue = false, Order = 2)]
        public int Version { get; set; }

        /// <summary>
        /// 数据库读取数据
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ProjectDataInfo, EmitDefaultValue = false, Order = 3)]
        public DataInfoDto ProjectDataInfo { get; set; }

        /// <summary>
        /// 字库地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.CharAddressInfo, EmitDefaultValue = false, Order = 3)]
        public CharAddressInfoDto CharAddressInfo { get; set; }

        /// <summary>
        /// 刷新地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.RefreshAddress, EmitDefaultValue = false, Order = 3)]
        public AddressInfoDto RefreshAddress { get; set; }

        /// <summary>
        /// 是否自动通知
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsAutoNotify, EmitDefaultValue = false, Order = 3)]
        public bool IsAutoNotify { get; set; }

        /// <summary>
        /// 是否ASCII码
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsAscii, EmitDefaultValue = false, Order = 4)]
        public bool IsAscii { get; set; }

        #endregion
    }
}
