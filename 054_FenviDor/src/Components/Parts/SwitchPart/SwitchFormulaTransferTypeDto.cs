/*
 * Lists the operations a formula transfer switch can run: moving data between formula and PLC,
 * clearing recipes, editing rows, saving and restoring values, uploading, downloading, and the Add
 * and Save buttons. Numbers run 0 through 18 with no gaps. The data contract serializer stores the
 * EnumMember strings, so renumbering leaves saved text unchanged while renaming a Value changes
 * it.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of the formula transfer function.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchFormulaTransferType")]
    public enum SwitchFormulaTransferTypeDto
    {
        [EnumMember(Value = "FormulaToPLC")]
        FormulaToPLC = 0,
        [EnumMember(Value = "PLCToFormula")]
        PLCToFormula = 1,
        [EnumMember(Value = "ClearCurrentRecipe")]
        ClearCurrentRecipe = 2,
        [EnumMember(Value = "ClearAllRecipes")]
        ClearAllRecipes = 3,
        [EnumMember(Value = "InsertRowAbove")]
        InsertRowAbove = 4,
        [EnumMember(Value = "InsertRowBelow")]
        InsertRowBelow = 5,
        [EnumMember(Value = "Copy")]
        Copy = 6,
        /// <summary>
        /// Shear is the stored string as written, and a different Value would no longer match text
        /// already saved under it.
        /// </summary>
        [EnumMember(Value = "Shear")]
        Shear = 7,
        [EnumMember(Value = "Paste")]
        Paste = 8,
        [EnumMember(Value = "CopyNextLine")]
        CopyNextLine = 9,
        [EnumMember(Value = "SaveInitialValue")]
        SaveInitialValue = 10,
        [EnumMember(Value = "RestoreStartupValue")]
        RestoreStartupValue = 11,
        [EnumMember(Value = "RestoreInitialValue")]
        RestoreInitialValue = 12,
        [EnumMember(Value = "Upload")]
        Upload = 13,
        [EnumMember(Value = "Download")]
        Download = 14,
        [EnumMember(Value = "DeleteARow")]
        DeleteARow = 15,
        [EnumMember(Value = "DeleteAll")]
        DeleteAll = 16,
        // The recipe table's add and save function buttons (008's recipe group).
        [EnumMember(Value = "Add")]
        Add = 17,
        [EnumMember(Value = "Save")]
        Save = 18,
    }
}
