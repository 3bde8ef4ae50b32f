namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The component kind a recipe-use record is stored under (RecipeFunctionDAL's ComponentType).
    /// 1 and 2 are the numeric display's read and write addresses (NumericCharInfo); a switch logs
    /// its word actions and its indicator under these two.
    /// </summary>
    public enum RecipeOperType
    {
        BitSwitch = 3,
        BitEditor = 4
    }
}
