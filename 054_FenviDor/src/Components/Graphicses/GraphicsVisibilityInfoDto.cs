/*
 * Describes when a graphic is visible or usable. Each of three gates has its own flag: a minimum
 * user level, a selected user permission and a list of logic conditions. Default() gives an
 * enabled object with none of these gates active. Flags that are false and levels that are 0 are
 * omitted when the object is serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 图元可见性约束信息。
    /// </summary>
    [DataContract(Name = "GraphicsVisibilityInfo", Namespace = DataContractConstants.Namespace)]
    public class GraphicsVisibilityInfoDto
    {
        /// <summary>
        /// 是否控制权限。
        /// </summary>
        [DataMember(Name = "IsControlUserLevel", EmitDefaultValue = false)]
        public bool IsControlUserLevel { get; set; }

        /// <summary>
        /// 是否控制权限。
        /// </summary>
        [DataMember(Name = "IsControlUserPermission", EmitDefaultValue = false)]
        public bool IsControlUserPermission { get; set; }

        /// <summary>
        /// 是否控制逻辑。
        /// </summary>
        [DataMember(Name = "IsControlLogic", EmitDefaultValue = false)]
        public bool IsControlLogic { get; set; }

        /// <summary>
        /// 启用的权限等级。
        /// </summary>
        [DataMember(Name = "MinEnableLevel", EmitDefaultValue = false)]
        public int MinEnableLevel { get; set; }

        /// <summary>
        /// 用户权限的等级。
        /// </summary>
        [DataMember(Name = "SelectedPermission", EmitDefaultValue = false)]
        public int SelectedPermission { get; set; }

        /// <summary>
        /// 约束条件集合。
        /// </summary>
        [DataMember(Name = "ConditionCollection", EmitDefaultValue = false)]
        public List<GraphicsVisibilityConditionInfoDto> ConditionCollection { get; set; }

        /// <summary>
        /// 是否启用。
        /// </summary>
        [DataMember(Name = "Enabled", EmitDefaultValue = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// 默认可见性约束信息。
        /// </summary>
        /// <returns>默认约束条件生成器.</returns>
        [NotNull]
        public static GraphicsVisibilityInfoDto Default()
        {
            // The condition list is created empty rather than left null, so callers can add
            // conditions right away. Enabled is true, while IsControlUserLevel,
            // IsControlUserPermission and IsControlLogic stay false and MinEnableLevel and
            // SelectedPermission stay 0. An object read back from data that omitted the list can
            // still hold a null list, since it does not pass through this method.
            return new GraphicsVisibilityInfoDto
            {
                ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(),
                Enabled = true
            };
        }
    }
}
