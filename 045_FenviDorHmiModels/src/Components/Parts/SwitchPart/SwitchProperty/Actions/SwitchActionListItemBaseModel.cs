using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions
{
    /// <summary>
    /// 操作列表项Model
    /// </summary>
    [Serializable]
    public abstract class SwitchActionListItemBaseModel : ModelBaseModel, ISwitchActionListItemBaseModel
    {
        #region properties

        /// <summary>
        /// 类型
        /// </summary>
        public SwitchActionType Action { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        public SwitchFunctionType Function { get; }

        /// <summary>
        /// 操作内容
        /// </summary>
        public string Content { get; }
        #endregion
    }
}
