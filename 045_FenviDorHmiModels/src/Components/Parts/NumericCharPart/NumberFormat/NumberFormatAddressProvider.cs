/*
 * Lists the variable addresses used by a numeric/character part's number-format settings, so that
 * address checks, search and replace can reach them. A password part exposes none. The minimum and
 * maximum are included when they are set as variables. Computation values are included only when
 * numerical computation is on and the matching computation type is selected, and the logic
 * operation value only on numeric display parts. GetAddresses returns the bare addresses,
 * FindAddressesCore pairs each with a frame from NumberFormatLocationTable, and ReplaceAddressCore
 * resolves a location back to an address through NumericCharNumberFormatLocationManager. The same
 * selection rules appear in both lookup methods and in the location manager, so a change to one
 * should be mirrored in the others.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat
{
	internal class NumberFormatAddressProvider : AddressProvider
	{
		private readonly INumericCharNumberFormatPropertyModel _model;
		/// <summary>
		/// Common part settings. Only the operation attribute is read, to gate the logic operation
		/// value.
		/// </summary>
		private readonly INumericCharCommonPropertyModel _info;

		#region get addresses

		[NotNull]
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			// Addresses are appended in a fixed order: min and max, then proportion min/max,
			// gain/offset or logic value, depending on the computation type. Example: a
			// non-password part with variable min and max, plus a zoom computation whose gain is
			// variable and offset constant, yields three addresses: min, max, gain.
			var result = new List<IWritableAddress>();

			// Password parts contribute no addresses, so an empty list is returned.
			if(_model.IsPassword)
				return result;

			if(_model.MinValueType == NumericCharValueType.Variable)
			{
				result.Add(_model.MinValueVariable);
			}

			if(_model.MaxValueType == NumericCharValueType.Variable)
			{
				result.Add(_model.MaxValueVariable);
			}

			// Computation values are considered only while computation is on. With it off, their
			// Variable settings are ignored even if set.
			if(_model.IsNumericalComputation)
			{
                if(_model.ComputationType == NumericalComputationType.RatioTransformation)
				{
					if(_model.ProportionMinValueType == NumericCharValueType.Variable)
					{
						result.Add(_model.ProportionMinValueVariable);
					}

					if(_model.ProportionMaxValueType == NumericCharValueType.Variable)
					{
						result.Add(_model.ProportionMaxValueVariable);
					}
				}

                if(_model.ComputationType == NumericalComputationType.Zoom)
				{
					if(_model.ZoomValueType == NumericCharValueType.Variable)
					{
						result.Add(_model.ZoomValueVariable);
					}

					if(_model.OffsetValueType == NumericCharValueType.Variable)
					{
						result.Add(_model.OffsetValueVariable);
					}
				}

                // The logic operation value counts only on numeric display parts.
                if(_model.ComputationType == NumericalComputationType.LogicOperation && _info.OPAttrib == OperationAttrib.NumericDisplay)
				{
					if(_model.LogicValueType == NumericCharValueType.Variable)
					{
						result.Add(_model.LogicValueVariable);
					}
				}
			}

			return result;
		}

	    /// <summary>
	    /// Follows the same selection as GetAddresses. Each address goes to
	    /// AddressUtils.FindAddress with its own child frame under parentLocation and with the
	    /// caller's filter, and every match is collected. The frames used here are ones the
	    /// location manager recognizes, so a result's location can be resolved back to its address
	    /// later.
	    /// </summary>
	    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();


            if (_model.IsPassword)
                return results;

            if (_model.MinValueType == NumericCharValueType.Variable)
            {
                results.AddRange(
                    AddressUtils.FindAddress(_model.MinValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.NumericMinValue), filter));
            }

            if (_model.MaxValueType == NumericCharValueType.Variable)
            {
                results.AddRange(
                    AddressUtils.FindAddress(_model.MaxValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.NumericMaxValue), filter));
            }

            if (_model.IsNumericalComputation)
            {
                if (_model.ComputationType == NumericalComputationType.RatioTransformation)
                {
                    if (_model.ProportionMinValueType == NumericCharValueType.Variable)
                    {
                        results.AddRange(
                    AddressUtils.FindAddress(_model.ProportionMinValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.ProportionMinValue), filter));
                    }

                    if (_model.ProportionMaxValueType == NumericCharValueType.Variable)
                    {
                        results.AddRange(
                    AddressUtils.FindAddress(_model.ProportionMaxValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.ProportionMaxValue), filter));
                    }
                }

                if (_model.ComputationType == NumericalComputationType.Zoom)
                {
                    if (_model.ZoomValueType == NumericCharValueType.Variable)
                    {
                        results.AddRange(
                    AddressUtils.FindAddress(_model.ZoomValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.GainValue), filter));
                    }

                    if (_model.OffsetValueType == NumericCharValueType.Variable)
                    {
                        results.AddRange(
                    AddressUtils.FindAddress(_model.OffsetValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.TheOffset), filter));
                    }
                }

                if (_model.ComputationType == NumericalComputationType.LogicOperation && _info.OPAttrib == OperationAttrib.NumericDisplay)
                {
                    if (_model.LogicValueType == NumericCharValueType.Variable)
                    {
                        results.AddRange(
                    AddressUtils.FindAddress(_model.LogicValueVariable, parentLocation.AppendNew(NumberFormatLocationTable.LogicOperationValue), filter));
                    }
                }
            }



            return results;
        }

        /// <summary>
        /// Walks the locating context through a location manager built over the same model and
        /// common settings. The address found there is handed to the replace options, and their
        /// result is returned.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var locationManger = new NumericCharNumberFormatLocationManager(_model, _info);
            return options.Replace(locationManger.GetData<IWritableAddress>(locatingContext));
        }

		#endregion

		public NumberFormatAddressProvider([NotNull] INumericCharNumberFormatPropertyModel model,[NotNull] INumericCharCommonPropertyModel info)
		{
			if(model == null) throw new ArgumentNullException("model");

            _model = model;
            _info = info;
		}
	}
}
