/*
 * Validates a numeric/character part's numeric-set properties as an IChecker. Check runs
 * AddressUtils.Check over every address that NumericCharNumericSetAddressProvider finds. If a
 * numerical operator is in use, it then checks that operator by computation type. Ratio
 * transformation needs a constant maximum strictly above a constant minimum, and sub-macro
 * conversion needs any referenced output or input macro to exist in the current project's macro
 * service. Errors go into the rule context at locations built from
 * NumericCharNumericSetLocationTable frames.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;

    public class NumericCharNumericSetChecker : IChecker
    {
        public NumericCharNumericSetChecker([NotNull] INumericCharNumericSet model)
        {
            // A null model throws here, so Check never sees one.
            this._model = model ?? throw new ArgumentNullException("model");
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            foreach (AddressSearchResult searchResult in new NumericCharNumericSetAddressProvider(this._model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }
            // Operator settings are validated only when the operator is turned on, so a disabled
            // operator with bad values reports nothing.
            if (this._model.NumericOperator.UseNumericalOperator)
            {
                var numericOperator = this._model.NumericOperator.NumericOperator;
                // Computation types other than ratio transformation and sub-macro have no case and
                // pass without further checks.
                switch (numericOperator.ComputationType)
                {
                    case NumericalComputationType.RatioTransformation:
                        // If either bound is not a constant, the range comparison is skipped.
                        if (
                            numericOperator.RatioConversion.MaxValue.VariableType == FenviDor.Hmi.Components.Common.VariableType.Constant &&
                            numericOperator.RatioConversion.MinValue.VariableType == FenviDor.Hmi.Components.Common.VariableType.Constant)
                        {
                            // Convert.ToDecimal converts the stored constants for comparison and
                            // throws if a constant cannot be converted.
                            decimal max = Convert.ToDecimal(numericOperator.RatioConversion.MaxValue.Constant);
                            decimal min = Convert.ToDecimal(numericOperator.RatioConversion.MinValue.Constant);
                            // Equal bounds fail too: max 10 and min 10 give 10 <= 10 and report an
                            // error, while max 10 and min 0 pass. The error sits at
                            // NumericalOperator, then RatioConversion, then RatioMaxMinValue.
                            if (max <= min)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"), parentLocation
                                                                                                                                                    .AppendNew(NumericCharNumericSetLocationTable.NumericalOperator).AppendNew(NumericCharNumericSetLocationTable.RatioConversion)
                                                                                                                                                    .AppendNew(NumericCharNumericSetLocationTable.RatioMaxMinValue));
                            }
                        }
                        break;
                    case NumericalComputationType.SubMacro:
                        // Guid.Empty means no output macro is chosen and is not reported. Only a
                        // chosen id that the macro service does not know is an error.
                        if (numericOperator.SubMicroConversion.OutputMacro != Guid.Empty)
                        {
                            // The lookup reads HmiServices.ProjectService.CurrentProject, so this
                            // check depends on a current project being available.
                            if (!HmiServices.ProjectService.CurrentProject.Services.MacroService.Exists(numericOperator.SubMicroConversion.OutputMacro))
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"), parentLocation.AppendNew(NumericCharNumericSetLocationTable.NumericalOperator)
                                                                                                                       .AppendNew(NumericCharNumericSetLocationTable.SubMicro)
                                                                                                                       .AppendNew(NumericCharNumericSetLocationTable.OutputMicro));
                            }
                        }

                        // The input macro is checked only when its use is switched on, and then
                        // like the output macro: an empty id passes and an unknown id errors at
                        // the InputMicro frame.
                        if (numericOperator.SubMicroConversion.UseInputMicro)
                        {
                            if (numericOperator.SubMicroConversion.InputMacro != Guid.Empty)
                            {
                                if (!HmiServices.ProjectService.CurrentProject.Services.MacroService.Exists(numericOperator.SubMicroConversion.InputMacro))
                                {
                                    ruleContext.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"), parentLocation.AppendNew(NumericCharNumericSetLocationTable.NumericalOperator)
                                                                                                                           .AppendNew(NumericCharNumericSetLocationTable.SubMicro)
                                                                                                                           .AppendNew(NumericCharNumericSetLocationTable.InputMicro));
                                }
                            }
                        }
                        break;
                }
            }
        }

        private readonly INumericCharNumericSet _model;
    }
}
