/*
 * Kinds of value computation; RatioTransformation is value 0, the default.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum NumericalComputationType {
        RatioTransformation,
        Zoom,
        LogicOperation,
        Displacement,
        SubMacro,
    }
}
