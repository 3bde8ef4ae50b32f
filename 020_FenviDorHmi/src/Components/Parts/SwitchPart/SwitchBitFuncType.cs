namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// OnPulse and OffPulse use a pulse width.
    /// </summary>
    public enum SwitchBitFuncType
    {
        On,

        Off,

        Switch,

        Reset,

        OnPulse,

        OffPulse,
        // Read by 017's bit switch page, which then forces the ConstSet action (another version's names; no plain pairing).
        Const
    }
}
