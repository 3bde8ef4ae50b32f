namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Kind of a row in the variable tag list, as VariableTagListItem.TagType gives it.
    /// </summary>
    public enum VariableTagTypeEnum
    {
        Tag,
        Struct,
        StructArray
    }
}
