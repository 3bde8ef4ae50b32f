/*
 * Offset direction: Left is 0, Right is 1.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum OffSetType {
        Left,
        Right
    }
}
