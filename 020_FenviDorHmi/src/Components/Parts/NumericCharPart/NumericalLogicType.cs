/*
 * Logic operators for numeric values; AND is value 0.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum NumericalLogicType {
        AND,
        OR,
        XOR
    }
}
