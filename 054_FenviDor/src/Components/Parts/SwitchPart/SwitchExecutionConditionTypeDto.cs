/*
 * Picks what starts a switch, Action or RegisterTrigger, each stored as its name under the
 * contract name SwitchExecutionConditionType, not as its number.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The execution conditions of Switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchExecutionConditionType")]
    public enum SwitchExecutionConditionTypeDto
    {
        [EnumMember(Value = "Action")]
        Action = 0,
        [EnumMember(Value = "RegisterTrigger")]
        RegisterTrigger = 1,
    }
}
