/*
 * Validates a numeric/character part's number-format settings and adds error results to a rule
 * context. Check does nothing for password parts. Otherwise it checks each variable address the
 * address provider lists, then checks that constant minimums lie below constant maximums for the
 * value range and for ratio transformation. Finally, for sub-macro computation, it checks that the
 * referenced macros exist. Each error is placed at a child frame from NumberFormatLocationTable
 * under the parent location, which the location manager can later resolve.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat
{
	public class NumericCharNumberFormatChecker
	{
		private readonly INumericCharNumberFormatPropertyModel _model;
        private readonly INumericCharCommonPropertyModel _info;

        public NumericCharNumberFormatChecker([NotNull] INumericCharNumberFormatPropertyModel model, [NotNull] INumericCharCommonPropertyModel info)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (info == null) throw new ArgumentNullException("info");

            _model = model;
            _info = info;
        }

		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if(ruleContext == null) throw new ArgumentNullException("ruleContext");
			if(parentLocation == null) throw new ArgumentNullException("parentLocation");

			if(_model.IsPassword)
				return;

            // Uses the address provider, so the addresses checked are the same ones that search
            // finds. Each result carries the child location where that address's errors are
            // reported.
            foreach (var searchResult in new NumberFormatAddressProvider(_model, _info).GetAddresses(parentLocation))
			{
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
			}

			CheckNumericalUpperAndLower(ruleContext, parentLocation);
			CheckNumericalComputation(ruleContext, parentLocation);
			
			// Macro checks run only for sub-macro computation with computation switched on. Every
			// earlier check has already run by this point.
			if(_model.ComputationType != NumericalComputationType.SubMacro || !_model.IsNumericalComputation)
				return;

            // The input macro is checked only on numeric input parts. The output macro below is
            // checked whatever the operation attribute.
            if (_info.OPAttrib == OperationAttrib.NumericInput)
            {
                // Guid.Empty means no macro is referenced, so it is not looked up. A non-empty id
                // that MacroService reports as missing gives an error at the InputMacro frame.
                if (_model.InputMacro != Guid.Empty && !ruleContext.Services.MacroService.Exists(_model.InputMacro))
                {
                    ruleContext.AddErrorResult(
                            StringParser.Parse("${res:引用的宏不存在。}"), 
                            parentLocation.AppendNew(NumberFormatLocationTable.InputMacro));
                }
            }

            if (_model.OutputMacro != Guid.Empty && !ruleContext.Services.MacroService.Exists(_model.OutputMacro))
            {
                ruleContext.AddErrorResult(
                        StringParser.Parse("${res:引用的宏不存在。}"), 
                        parentLocation.AppendNew(NumberFormatLocationTable.OutputMacro));
            }
		}

		/// <summary>
		/// Only ratio transformation has a constant-range check. Other computation types add
		/// nothing here.
		/// </summary>
		private void CheckNumericalComputation(IRuleContext ruleContext, Location parentLocation)
		{
			if (!_model.IsNumericalComputation)
				return;

            if (_model.ComputationType == NumericalComputationType.RatioTransformation)
			{
				CheckProportion(ruleContext, parentLocation);
			}
		}

		private void CheckProportion(IRuleContext ruleContext, Location parentLocation)
		{
            // Applies only when both bounds are constants. Equal bounds also fail: 5 and 5 gives
            // two errors, one at each constant's frame, so both fields are marked.
            if (_model.ProportionMinValueType == NumericCharValueType.Constant &&
                    _model.ProportionMaxValueType == NumericCharValueType.Constant &&
                            _model.ProportionMinValueConstant >= _model.ProportionMaxValueConstant)
			{
                ruleContext.AddErrorResult(GetMaxThanMinError(),
                        parentLocation.AppendNew(NumberFormatLocationTable.ProportionMinValueConstant));
                ruleContext.AddErrorResult(GetMaxThanMinError(),
                        parentLocation.AppendNew(NumberFormatLocationTable.ProportionMaxValueConstant));
			}
		}

		private void CheckNumericalUpperAndLower(IRuleContext ruleContext, Location parentLocation)
		{
            // The same rule for the value range. MinValueConstant 10 with MaxValueConstant 0
            // reports at both the MinValueConstant and MaxValueConstant frames.
            if (_model.MinValueType == NumericCharValueType.Constant &&
                    _model.MaxValueType == NumericCharValueType.Constant &&
                            _model.MinValueConstant >= _model.MaxValueConstant)
			{
                ruleContext.AddErrorResult(GetMaxThanMinError(),
                        parentLocation.AppendNew(NumberFormatLocationTable.MinValueConstant));
                ruleContext.AddErrorResult(GetMaxThanMinError(),
                        parentLocation.AppendNew(NumberFormatLocationTable.MaxValueConstant));
			}
		}

        public static string GetMaxThanMinError()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}");
        }
	}
}
