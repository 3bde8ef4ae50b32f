using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The value type used in "Function 2" in the word switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchFuncValueType")]
    public enum SwitchFuncValueTypeDto
    {
        /// <summary>
        /// The numbering is the reverse of the register-count type, where Variable is 0.
        /// </summary>
        [EnumMember(Value = "Constant")]
        Constant = 0,
        [EnumMember(Value = "Variable")]
        Variable = 1,
    }
}
