/*
 * Refers by Guid to the macro that a function key runs.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "MacroFunc", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class MacroFunActionDto
    {
        [DataMember(Name = "Macro", EmitDefaultValue = false)]
        public Guid Macro { get; set; }

        /// <summary>
        /// Guid.Empty is also the default of Guid, so this matches a plain new instance and Macro
        /// is left out when serialized.
        /// </summary>
        public static MacroFunActionDto Default()
        {
            return new MacroFunActionDto { Macro = Guid.Empty };
        }
    }
}
