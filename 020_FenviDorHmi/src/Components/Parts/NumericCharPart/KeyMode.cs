/*
 * How keys are driven: TouchControl is value 0, BitControl is 1.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum KeyMode {
        TouchControl,
        BitControl
    }
}
