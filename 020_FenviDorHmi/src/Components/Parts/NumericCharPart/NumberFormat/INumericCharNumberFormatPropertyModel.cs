/*
 * Number format settings: min/max limits, a computation switch and type with the operands the
 * computations draw on, and input and output macro Guids.
 */
using System;

using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat {
    public interface INumericCharNumberFormatPropertyModel {
        bool IsPassword { get; }
        /// <summary>
        /// Limit pairs follow one pattern: a value type choosing Constant or Variable, with an
        /// address and a double constant for the two choices.
        /// </summary>
        NumericCharValueType MinValueType { get; }
        NumericCharValueType MaxValueType { get; }
        IWritableAddress MaxValueVariable { get; }
        IWritableAddress MinValueVariable { get; }
        double MinValueConstant { get; }
        double MaxValueConstant { get; }
        bool IsNumericalComputation { get; }
        NumericalComputationType ComputationType { get; }
        NumericCharValueType ProportionMinValueType { get; }
        NumericCharValueType ProportionMaxValueType { get; }
        IWritableAddress ProportionMinValueVariable { get; }
        IWritableAddress ProportionMaxValueVariable { get; }
        double ProportionMinValueConstant { get; }
        double ProportionMaxValueConstant { get; }
        /// <summary>
        /// Zoom, offset and logic operands have a value type and an address but no double constant,
        /// unlike the min/max and proportion pairs.
        /// </summary>
        NumericCharValueType ZoomValueType { get; }
        NumericCharValueType OffsetValueType { get; }
        IWritableAddress ZoomValueVariable { get; }
        IWritableAddress OffsetValueVariable { get; }
        NumericalLogicType LogicType { get; }
        NumericCharValueType LogicValueType { get; }
        IWritableAddress LogicValueVariable { get; }
        Guid InputMacro { get; }
        Guid OutputMacro { get; }
    }
}
