/*
 * Read-only settings for the numeric part of a numeric/char element. They hold a limit block and
 * an operator block. The operator block pairs a UseNumericalOperator flag with one setting object.
 * That object holds a ComputationType plus one sub-object for each computation kind: ratio, zoom,
 * logic and macro conversion.
 */
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet
{
    public interface INumericCharNumericSet
    {
        /// <summary>
        /// The limit block type is declared in the recipe-setting namespace as UseLimit with
        /// MinLimit and MaxLimit. Recipe item settings use the same type.
        /// </summary>
        INumericLimitData NumericLimit { get; }
        INumericOperatorData NumericOperator { get; }
    }

    public interface INumericOperatorData
    {
        bool UseNumericalOperator { get; }
        INumericOperatiorSettingData NumericOperator { get; }
    }

    public interface INumericOperatiorSettingData
    {
        NumericalComputationType ComputationType { get; }
        IRatioConversion RatioConversion { get; }
        IZoom Zoom { get; }
        ILogicOperator LogicOperator { get; }
        ISubMicroConversion SubMicroConversion { get; }
    }

    public interface IRatioConversion
    {
        IVariable MaxValue { get; }
        IVariable MinValue { get; }
    }

    public interface IZoom
    {
        IVariable GainValue { get; }
        IVariable OffsetValue { get; }
    }

    public interface ILogicOperator
    {
        IVariable LogicValue { get; }
    }

    public interface ISubMicroConversion
    {
        /// <summary>
        /// InputMacro and OutputMacro are non-nullable Guids, so each holds a value whether or not
        /// UseInputMicro is set.
        /// </summary>
        System.Guid InputMacro { get; }
        bool UseInputMicro { get; }
        System.Guid OutputMacro { get; }
    }
}
