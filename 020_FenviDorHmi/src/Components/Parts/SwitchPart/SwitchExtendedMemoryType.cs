namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// External storage targets.
    /// </summary>
    public enum SwitchExtendedMemoryType
    {
        USB1,

        USB2,

        SD
    }
}
