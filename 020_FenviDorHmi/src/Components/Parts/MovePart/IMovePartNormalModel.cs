/*
 * Move part axis settings, laid out twice in the same shape for X and Y. Each axis has a use flag,
 * a read address and axis upper and lower bounds, plus input upper and lower bounds after a ratio
 * flag.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.MovePart {
    public interface IMovePartNormalModel {
        bool IsUseXAxis { get; }
        IWritableAddress XReadAddress { get; }
        /// <summary>
        /// Each bound is a ScaleValueType followed by an address named VariablesValue; the Y block
        /// below repeats this layout member for member.
        /// </summary>
        ScaleValueType XAxisUpperValueType { get; }
        IWritableAddress XAxisUpperVariablesValue { get; }
        ScaleValueType XAxisLowerValueType { get; }
        IWritableAddress XAxisLowerVariablesValue { get; }
        bool IsUseXRatio { get; }
        ScaleValueType XInputUpperValueType { get; }
        IWritableAddress XInputUpperVariablesValue { get; }
        ScaleValueType XInputLowerValueType { get; }
        IWritableAddress XInputLowerVariablesValue { get; }
        bool IsUseYAxis { get; }
        IWritableAddress YReadAddress { get; }
        ScaleValueType YAxisUpperValueType { get; }
        IWritableAddress YAxisUpperVariablesValue { get; }
        ScaleValueType YAxisLowerValueType { get; }
        IWritableAddress YAxisLowerVariablesValue { get; }
        bool IsUseYRatio { get; }
        ScaleValueType YInputUpperValueType { get; }
        IWritableAddress YInputUpperVariablesValue { get; }
        ScaleValueType YInputLowerValueType { get; }
        IWritableAddress YInputLowerVariablesValue { get; }
    }
}
