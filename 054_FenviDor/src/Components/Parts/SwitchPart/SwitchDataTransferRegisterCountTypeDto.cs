using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of register numbers transferred by the data transfer function.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchDataTransferRegisterCountType")]
    public enum SwitchDataTransferRegisterCountTypeDto
    {
        /// <summary>
        /// Variable is 0 and so is the default, while the word-switch value type puts Constant at
        /// 0.
        /// </summary>
        [EnumMember(Value = "Variable")]
        Variable = 0,
        [EnumMember(Value = "Const")]
        Const = 1,
    }
}
