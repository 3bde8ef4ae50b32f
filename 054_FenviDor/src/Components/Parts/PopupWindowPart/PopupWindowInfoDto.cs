using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using Torvoto.Core;

namespace FenviDor.Components.Parts.PopupWindowPart
{
    /// <summary>
    /// PopupWindow
    /// 实现Popup画面
    /// </summary>
    [DataContract(Name = Consts.FSSchema.PopupWindowInfo, Namespace = DataContractConstants.Namespace)]
    public class PopupWindowInfoDto : ComponentBaseDto
    {
        #region Public Properties

        /// <summary>
        /// 画面通用接口
        /// </summary>
        [DataMember(Name = Consts.FSSchema.CommonInfo, EmitDefaultValue = false)]
        public PopupWindowCommonInfoDto CommonInfo { get; set; }


        /// <summary>
        /// 显示属性
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DisplaySettings, EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
        #endregion
    }
}
