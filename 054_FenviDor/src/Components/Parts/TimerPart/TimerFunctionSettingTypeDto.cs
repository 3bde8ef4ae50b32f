using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// Timer setting method.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TimerFunctionSettingType")]
    public enum TimerFunctionSettingTypeDto
    {
        /// <summary>
        /// Add
        /// </summary>
        [EnumMember(Value = "Add")]
        Add = 0,
        /// <summary>
        /// Minus
        /// </summary>
        [EnumMember(Value = "Minus")]
        Minus = 1,
        /// <summary>
        /// Constant
        /// </summary>
        [EnumMember(Value = "Constant")]
        Constant = 2,
    }
}
