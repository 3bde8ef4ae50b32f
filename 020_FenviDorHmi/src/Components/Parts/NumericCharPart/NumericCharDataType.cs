namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// Data widths are 16 or 32 bits, plus Float and Double. The order sets the stored numeric
    /// values, so do not reorder.
    /// </summary>
    public enum NumericCharDataType {
        BCD16,
        BCD32,
        Int16,
        Uint16,
        Int32,
        Uint32,
        Hex16,
        Hex32,
        Binary16,
        Binary32,
        Float,
        Double,
        Normal,
        // Read by 027's ratio test dialog: the types whose integer width counts the sign.
        Decimal,
        Byte
    }
}
