using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 切换动作项接口
    /// </summary>
    public interface ISwitchActionListItem : Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.ISwitchActionListItemBaseModel, Csla.Core.IEditableBusinessObject
    {
        /// <summary>
        /// 切换动作类型
        /// </summary>
        SwitchActionType Action { get; }

        /// <summary>
        /// 切换动作功能类型
        /// </summary>
        SwitchFunctionType Function { get; }

        /// <summary>
        /// 获取切换动作描述
        /// </summary>
        string Content { get; }

        /// <summary>
        /// 切换类变态值短描述
        /// </summary>
        string ShortContent { get; }

        /// <summary>
        /// 更新Content
        /// </summary>
        void UpdateContent();
    }
}
