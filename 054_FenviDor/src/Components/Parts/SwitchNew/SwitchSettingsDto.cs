/*
 * Holds whether a part uses switch behaviour and the list of actions it runs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "SwitchSettings", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchSettingsDto
    {
        [DataMember(Name = "UseSwitch", EmitDefaultValue = false)]
        public bool UseSwitch { get; set; }

        /// <summary>
        /// Entries are typed as the abstract base, so each one is written with its concrete type
        /// and must be a known type of SwitchActionBaseDto.
        /// </summary>
        [DataMember(Name = "ActionList", EmitDefaultValue = false)]
        public List<SwitchActionBaseDto> ActionList { get; set; }
    }
}
