/*
 * Resolves a location path under a numeric/character part's number-format settings back to the
 * setting it names, and tells whether that location still applies to the current model.
 * GetDataCore takes the next identity frame from the context and matches it against
 * NumberFormatLocationTable. For a variable address, it either hands the address to getData when
 * the path ends there, or passes the rest of the path to an AddressLocationManager for that
 * address. Constant and macro frames only report whether the setting is still in a state that
 * produced the frame, and pass no data. The gating by password, computation switch, computation
 * type and operation attribute follows the address provider.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat
{
	public class NumericCharNumberFormatLocationManager : LocationManager
	{
		private readonly INumericCharNumberFormatPropertyModel _model;
        private readonly INumericCharCommonPropertyModel _info;

        public NumericCharNumberFormatLocationManager([NotNull] INumericCharNumberFormatPropertyModel model, [NotNull] INumericCharCommonPropertyModel info)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (info == null) throw new ArgumentNullException("info");

            _model = model;
            _info = info;
        }

		/// <summary>
		/// Returns true when the frame still points at something in the current model. Password
		/// parts resolve nothing.
		/// </summary>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");

			if(_model.IsPassword)
			{
				return false;
			}

            // Consumes one frame. Whatever remains in the context is a path inside the address,
            // and AddressLocationManager handles it.
            var currIdentity = locatingContext.Dequeue<IdentityLocationFrame>();

            if (currIdentity == NumberFormatLocationTable.NumericMinValue)
			{
                if (_model.MinValueType == NumericCharValueType.Variable)
				{
                    // With no deeper frames, the path ends at the address itself, so the address
                    // goes to the callback. The callback may be null when the caller wants only
                    // the yes/no answer.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.MinValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.MinValueVariable).TryGetData<object>(locatingContext, getData);
				}

				return false;
			}
            
            // Constant frames resolve only while the error they mark still holds. With constants
            // 10 and 0 this returns true; once max becomes 20 it returns false. No data goes to
            // getData.
            if (currIdentity == NumberFormatLocationTable.MinValueConstant || currIdentity == NumberFormatLocationTable.MaxValueConstant)
			{
                return _model.MinValueType == NumericCharValueType.Constant && 
                        _model.MaxValueType == NumericCharValueType.Constant && 
                                _model.MinValueConstant >= _model.MaxValueConstant;
			}

            if (currIdentity == NumberFormatLocationTable.NumericMaxValue)
            {
                if (_model.MaxValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.MaxValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.MaxValueVariable).TryGetData<object>(locatingContext, getData);
                }

                return false;
            }
            
			// All frames below belong to numerical computation. With computation off, any frame
			// not matched above, macro frames and unknown frames included, returns false here
			// instead of reaching the exception.
			if(!_model.IsNumericalComputation)
				return false;

            if (currIdentity == NumberFormatLocationTable.ProportionMinValue)
            {
                if (_model.ComputationType == NumericalComputationType.RatioTransformation &&
                        _model.ProportionMinValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.ProportionMinValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.ProportionMinValueVariable).TryGetData<object>(locatingContext, getData);
                }
                return false;
			}

            // The same constant-order rule as the value range, limited to ratio transformation.
            if (currIdentity == NumberFormatLocationTable.ProportionMaxValueConstant || currIdentity == NumberFormatLocationTable.ProportionMinValueConstant)
            {
				return _model.ComputationType == NumericalComputationType.RatioTransformation && 
						_model.ProportionMinValueType == NumericCharValueType.Constant && 
						_model.ProportionMaxValueType == NumericCharValueType.Constant && 
						_model.ProportionMinValueConstant >= _model.ProportionMaxValueConstant;
			}

            if (currIdentity == NumberFormatLocationTable.ProportionMaxValue)
            {
                if (_model.ComputationType == NumericalComputationType.RatioTransformation && _model.ProportionMaxValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.ProportionMaxValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.ProportionMaxValueVariable).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }


            // The GainValue frame maps to the zoom computation's ZoomValueVariable.
            if (currIdentity == NumberFormatLocationTable.GainValue)
			{
                if (_model.ComputationType == NumericalComputationType.Zoom && _model.ZoomValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.ZoomValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.ZoomValueVariable).TryGetData<object>(locatingContext, getData);
                }
                return false;
			}

            if (currIdentity == NumberFormatLocationTable.TheOffset)
			{
                if (_model.ComputationType == NumericalComputationType.Zoom && _model.OffsetValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.OffsetValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.OffsetValueVariable).TryGetData<object>(locatingContext, getData);
                }
                return false;
			}

            if (currIdentity == NumberFormatLocationTable.LogicOperationValue)
			{
                // The logic value is reachable only on numeric display parts, as in the address
                // provider.
                if (_info.OPAttrib != OperationAttrib.NumericDisplay)
                {
                    return false;
                }

                if (_model.ComputationType == NumericalComputationType.LogicOperation && _model.LogicValueType == NumericCharValueType.Variable)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null) getData(_model.LogicValueVariable);
                        return true;
                    }

                    return new AddressLocationManager(_model.LogicValueVariable).TryGetData<object>(locatingContext, getData);
                }
                return false;
			}

            // Macro frames carry no data. They resolve to true whenever sub-macro computation is
            // active, whether or not the macro exists and whatever the operation attribute.
            if (currIdentity == NumberFormatLocationTable.InputMacro)
            {
				if(_model.IsNumericalComputation && _model.ComputationType == NumericalComputationType.SubMacro)
				{
					return true;
				}

				return false;
            }

            if (currIdentity == NumberFormatLocationTable.OutputMacro)
            {
				if (_model.IsNumericalComputation && _model.ComputationType == NumericalComputationType.SubMacro)
				{
					return true;
				}

				return false;
			}

            // Reached only when computation is on and no frame above matched.
            throw new NotRecognizedLocationFrameException(currIdentity);
        }
	}
}
