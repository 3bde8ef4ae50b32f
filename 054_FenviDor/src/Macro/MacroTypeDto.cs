/*
 * Marks a macro as CommonMacro or SubMacro under the contract name MacroType; CommonMacro is 0 and
 * the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Macro
{
    [DataContract(Name = "MacroType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum MacroTypeDto
    {
        [EnumMember(Value = "CommonMacro")]
        CommonMacro,

        [EnumMember(Value = "SubMacro")]
        SubMacro
    }
}
