namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    /// <summary>
    /// Kind of a custom (user-defined) PLC type. The Rockwell importers name the structure kind
    /// Struct and the Beckhoff one Structure: one kind under two names.
    /// </summary>
    public enum CustomTypeCategory
    {
        Struct,
        Structure = Struct
    }
}
