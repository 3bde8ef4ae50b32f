/*
 * Visibility rules for a graphic: logic conditions, user permission or user level, each with its
 * own flag.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting
{
    public interface IGraphicsVisibilityModel
    {
        bool IsControlLogic { get; }
        bool IsControlUserPermission { get; }
        bool IsControlUserLevel { get; }
        IEnumerable<IGraphicsConditionModel> ConditionCollection { get; }
        int SelectedPermission { get; }
        /// <summary>
        /// SelectedPermission and MinEnableLevel are plain ints.
        /// </summary>
        int MinEnableLevel { get; }
    }
}
