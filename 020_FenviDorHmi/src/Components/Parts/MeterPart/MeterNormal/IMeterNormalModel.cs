/*
 * Meter range settings: min, max, lower and upper bounds, each a ValuesType with a matching
 * writable address, plus a read address for the value and a scale-range display flag.
 */
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal {
    public interface IMeterNormalModel {
        ValuesType MinValue { get; }
        IWritableAddress MinVariablesValue { get; }
        ValuesType MaxValue { get; }
        IWritableAddress MaxVariablesValue { get; }
        IWritableAddress ReadAddress { get; }
        bool DisplayRangeOfScale { get; }
        ValuesType LowerValue { get; }
        IWritableAddress LowerVariablesValue { get; }
        ValuesType UpperValue { get; }
        IWritableAddress UpperVariablesValue { get; }
    }
}
