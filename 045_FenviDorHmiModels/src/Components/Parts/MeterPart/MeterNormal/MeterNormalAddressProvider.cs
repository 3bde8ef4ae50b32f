/*
 * Lists and searches the addresses of a meter's normal settings. The read address is always
 * included. The minimum and maximum addresses are included only when their value type is
 * Variables. The lower and upper addresses are included only when the scale range is shown and
 * their own type is Variables. FindAddressesCore walks the same cases and labels each hit with a
 * MeterNormalLocationTable frame; ReplaceAddressCore resolves such a location through
 * MeterNormalLocationManager, which applies the same conditions.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal
{
    internal class MeterNormalAddressProvider : AddressProvider
    {
        private readonly IMeterNormalModel _model;

        public MeterNormalAddressProvider([NotNull]IMeterNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        /// <summary>
        /// Worked case: MinValue is Variables, MaxValue is not, DisplayRangeOfScale is false and
        /// UpperValue is Variables. This gives two entries, ReadAddress then MinVariablesValue; the
        /// upper address is skipped because the range is hidden.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> result = new List<IWritableAddress>();
            result.Add(_model.ReadAddress);
            if (_model.MinValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
            {
                result.Add(_model.MinVariablesValue);
            }
            if (_model.MaxValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
            {
                result.Add(_model.MaxVariablesValue);
            }
            if (_model.DisplayRangeOfScale)
            {
                if (_model.LowerValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    result.Add(_model.LowerVariablesValue);
                }
                if (_model.UpperValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    result.Add(_model.UpperVariablesValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Each included address searches itself under its own child location with the caller's
        /// filter, so hits come in the same order and under the same conditions as GetAddresses.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();
            result.AddRange(_model.ReadAddress.FindAddress(
                parentLocation.AppendNew(MeterNormalLocationTable.ReadAddress),
                filter));
            if (_model.MinValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
            {
                result.AddRange(_model.MinVariablesValue.FindAddress(
                        parentLocation.AppendNew(MeterNormalLocationTable.MinVariablesValue),
                        filter));
            }
            if (_model.MaxValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
            {
                result.AddRange(_model.MaxVariablesValue.FindAddress(
                        parentLocation.AppendNew(MeterNormalLocationTable.MaxVariablesValue),
                        filter));
            }
            // Lower and upper need both conditions. With the range hidden, their addresses are
            // never searched, even when their type is Variables.
            if (_model.DisplayRangeOfScale)
            {
                if (_model.LowerValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    result.AddRange(_model.LowerVariablesValue.FindAddress(
                       parentLocation.AppendNew(MeterNormalLocationTable.LowerVariablesValue),
                       filter));
                }
                if (_model.UpperValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    result.AddRange(_model.UpperVariablesValue.FindAddress(
                      parentLocation.AppendNew(MeterNormalLocationTable.UpperVariablesValue),
                      filter));
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves locatingContext to one of the addresses above through
        /// MeterNormalLocationManager and passes it to options.Replace, which decides the returned
        /// address.
        /// </summary>
        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new MeterNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
