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

        OffPulse
    }
}
