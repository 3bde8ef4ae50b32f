/*
 * Serializable record of one window action. It holds an action type and an execute type, bit and
 * word addresses with a bit state and a word constant, a macro id, a target page and its switch
 * type, a description and an index. Defaults are omitted, so a false BitStage, a 0 constant,
 * Guid.Empty ids and a zero index are absent from the output.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.HMI.Window;
using FenviDor.Models.HMI;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "HMIWindowAction", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class HMIWindowActionDto
    {
        [DataMember(Name = Name.HMIWindowAction.ActionType, EmitDefaultValue = false)]
        public HMIWindowActionTypeDto ActionType { get; set; }

        [DataMember(Name = Name.HMIWindowAction.ExecuteType, EmitDefaultValue = false)]
        public HMIWindowExecuteTypeDto ExecuteType { get; set; }

        [DataMember(Name = Name.HMIWindowAction.BitAddress, EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }

        [DataMember(Name = Name.HMIWindowAction.BitStage, EmitDefaultValue = false)]
        public bool BitStage { get; set; }

        [DataMember(Name = Name.HMIWindowAction.WordAddress, EmitDefaultValue = false)]
        public AddressInfoDto WordAddress { get; set; }

        /// <summary>
        /// Only an exact 0.0 is omitted. Any other constant, fractional or negative, is written.
        /// </summary>
        [DataMember(Name = Name.HMIWindowAction.WordAddressConstant, EmitDefaultValue = false)]
        public double WordAddressConstant { get; set; }

        [DataMember(Name = Name.HMIWindowAction.MacroId, EmitDefaultValue = false)]
        public Guid MacroId { get; set; }

        [DataMember(Name = Name.HMIWindowAction.SwitchPage, EmitDefaultValue = false)]
        public Guid SwitchPage { get; set; }

        /// <summary>
        /// SwitchPageType and Version have Order = 1, so they are written after all other members,
        /// Description and Index included, even though they appear earlier in the source.
        /// </summary>
        [DataMember(Name = Name.HMIWindowAction.SwitchPageType, EmitDefaultValue = false, Order = 1)]
        public HMIWindowSwitchPageTypeDto SwitchPageType { get; set; }

        [DataMember(Name = Name.Shared.Description, EmitDefaultValue = false)]
        public string Description { get; set; }
        
        [DataMember(Name = Name.HMIWindowAction.Index, EmitDefaultValue = false)]
        public int Index { get; set; }
        [DataMember(Name = Name.Shared.Version, EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
