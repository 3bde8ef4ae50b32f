using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.PopupWindowPart
{
    /// <summary>
    /// Popup画面通用接口
    /// 实现Popup画面通用接口
    /// </summary>
    [DataContract(Name = Consts.FSSchema.PopupWindowCommonInfo, Namespace = DataContractConstants.Namespace)]
    public class PopupWindowCommonInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 画面类型
        /// </summary>
        [DataMember(Name = Consts.FSSchema.WindowType, EmitDefaultValue = false)]
        public PopupWindowTypeDto WindowType { get; set; }

        /// <summary>
        /// 窗口ID
        /// </summary>
        [DataMember(Name = Consts.FSSchema.PopupWindowID, EmitDefaultValue = false)]
        public AddressInfoDto PopupWindowID { get; set; }

        /// <summary>
        /// 触发位
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TriggerBit, EmitDefaultValue = false)]
        public AddressInfoDto TriggerBit { get; set; }

        /// <summary>
        /// 是否ON时弹出
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsPopupOn, EmitDefaultValue = false)]
        public bool IsPopupOn { get; set; }

        /// <summary>
        /// 画面序号
        /// </summary>
        [DataMember(Name = Consts.FSSchema.PopupWindowNumber, EmitDefaultValue = false)]
        public Guid PopupWindowNumber { get; set; }

        /// <summary>
        /// 是否使用可变窗口ID
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseVariableWindowID, EmitDefaultValue = false)]
        public bool IsUseVariableWindowID { get; set; }

        /// <summary>
        /// 可变窗口ID
        /// </summary>
        [DataMember(Name = Consts.FSSchema.VariableWindowID, EmitDefaultValue = false)]
        public AddressInfoDto VariableWindowID { get; set; }       

        /// <summary>
        /// 形成窗口操作栏
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsWithWindowControlBar, EmitDefaultValue = false)]
        public bool IsWithWindowControlBar { get; set; }

        /// <summary>
        /// 是否有关闭按钮
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsCloseButton, EmitDefaultValue = false)]
        public bool IsCloseButton { get; set; }
       

        /// <summary>
        /// 是否显示标题栏
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsShowTitle, EmitDefaultValue = false)]
        public bool IsShowTitle { get; set; }

        /// <summary>
        /// 标题
        /// </summary> 
        [DataMember(Name = Consts.FSSchema.Title, EmitDefaultValue = false)]
        public TitleSettingInfoDto Title { get; set; }

        /// <summary>
        /// 是否可变换位置
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsCanChangePosition, EmitDefaultValue = false)]
        public bool IsCanChangePosition { get; set; }

       /// <summary>
        /// 画面修正地址
       /// </summary>
        [DataMember(Name = Consts.FSSchema.PositionAddress, EmitDefaultValue = false)]
        public AddressInfoDto PositionAddress { get; set; }

        /// <summary>
        /// 是否可变画面尺寸
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsCanChangeSize, EmitDefaultValue = false)]
        public bool IsCanChangeSize { get; set; }

        /// <summary>
        /// 画面尺寸修正地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SizeAddress, EmitDefaultValue = false)]
        public AddressInfoDto SizeAddress { get; set; }        

        #endregion
    }
}
