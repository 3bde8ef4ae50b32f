namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// External storage targets.
    /// </summary>
    public enum SwitchExtendedMemoryType
    {
        USB1,

        USB2,

        SD,

        // Read by 008's PLC control builder (screen capture with no extended memory: code 0).
        None
    }
}
