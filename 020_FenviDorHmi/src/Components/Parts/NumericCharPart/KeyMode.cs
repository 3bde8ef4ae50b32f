namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// BitControl uses the BitControlAddress in INumericCharKeySettingPropertyModel.
    /// </summary>
    public enum KeyMode {
        TouchControl,
        BitControl,
        // Written by 018's NumericCharInfo as a new element's key mode.
        Front,
        // Written by 018's G-code editor as a new element's key mode.
        PositiveAndNegative
    }
}
