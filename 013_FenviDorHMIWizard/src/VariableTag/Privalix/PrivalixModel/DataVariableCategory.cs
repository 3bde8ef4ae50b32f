namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    /// <summary>
    /// Whether a variable is of a basic or a custom type, single or an array.
    /// </summary>
    public enum DataVariableCategory
    {
        BasicType,
        BasicTypeArray,
        Customtype,
        CustomtypeArray
    }
}
