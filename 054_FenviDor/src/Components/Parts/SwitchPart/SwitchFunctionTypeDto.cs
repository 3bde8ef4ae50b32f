using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The function type of Switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchFunctionType")]
    public enum SwitchFunctionTypeDto
    {
        /// <summary>
        /// Bit switch
        /// </summary>
        [EnumMember(Value = "Bit")]
        Bit = 0,
        /// <summary>
        /// Word switch
        /// </summary>
        [EnumMember(Value = "Word")]
        Word = 1,
        /// <summary>
        /// 视窗开关
        /// </summary>
        [EnumMember(Value = "Window")]
        Window = 2,
        /// <summary>
        /// 键盘开关
        /// </summary>
        [EnumMember(Value = "Keyboard")]
        Keyboard = 3,
        /// <summary>
        /// 资料传送开关
        /// </summary>
        [EnumMember(Value = "DataTransfer")]
        DataTransfer = 4,
        /// <summary>
        /// 配方传送开关
        /// </summary>
        [EnumMember(Value = "FormulaTransfer")]
        FormulaTransfer = 5,
        /// <summary>
        /// 巨集开关
        /// </summary>
        [EnumMember(Value = "Macro")]
        Macro = 6,
        /// <summary>
        /// 系统功能键
        /// </summary>
        [EnumMember(Value = "System")]
        System = 7,
        /// <summary>
        /// 列印功能键
        /// </summary>
        [EnumMember(Value = "Print")]
        Print = 8,
        [EnumMember(Value = "SystemKey")]
        SystemKey = 9,
        [EnumMember(Value = "UserKey")]
        UserKey = 10,
        [EnumMember(Value = "LanguageKey")]
        LanguageKey = 11,
    }
}
