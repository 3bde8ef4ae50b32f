/*
 * Serializable switch behaviour settings: an enable flag, the ordered list of actions, and
 * tab-order and function-key settings, each with its own enable flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Each enable flag and its value are stored independently; nothing here clears TabOrder or
    /// Mapkey when the matching flag is false. ActionList is typed to SwitchActionListItemBaseDto,
    /// so it can hold derived items such as SwitchWindowFuncInfoDto and SwitchWordFuncInfoDto. A
    /// null list is not serialized.
    /// </summary>
    [DataContract(Name = "SwitchPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 开关属性信息DTO
    /// </summary>
    public class SwitchPropertyInfoDto
    {
        /// <summary>
        /// 开关功能是否启用
        /// </summary>
        [DataMember(Name = "SwitchFunctionIsEnabled", EmitDefaultValue = false)]
        public bool SwitchFunctionIsEnabled { get; set; }

        /// <summary>
        /// 动作列表
        /// </summary>
        [DataMember(Name = "ActionList", EmitDefaultValue = false)]
        public List<SwitchActionListItemBaseDto> ActionList { get; set; }

        /// <summary>
        /// Tab键顺序是否启用
        /// </summary>
        [DataMember(Name = "TabOrderIsEnabled", EmitDefaultValue = false)]
        public bool TabOrderIsEnabled { get; set; }

        /// <summary>
        /// Tab键顺序
        /// </summary>
        [DataMember(Name = "TabOrder", EmitDefaultValue = false)]
        public int TabOrder { get; set; }

        /// <summary>
        /// 功能键是否启用
        /// </summary>
        [DataMember(Name = "MapkeyIsEnabled", EmitDefaultValue = false)]
        public bool MapkeyIsEnabled { get; set; }

        /// <summary>
        /// 功能键
        /// </summary>
        [DataMember(Name = "Mapkey", EmitDefaultValue = false)]
        public int Mapkey { get; set; }
    }
}
