/*
 * Exposes a numeric/character part's common read and write addresses to address search and
 * replace. GetAddresses lists them. FindAddressesCore runs the search filter over each one and
 * tags every hit with a location built from NumercCharCommonLocationTable. ReplaceAddressCore
 * turns a location back into an address through NumericCharCommonLocationManager and hands it to
 * the replace options. The write address counts only for numeric display or numeric input parts
 * whose read and write addresses differ, while the read address is always included.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common
{
    using System;
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    internal class CommonAddressProvider : AddressProvider
    {
        public CommonAddressProvider([NotNull] INumericCharCommonPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> result = new List<IWritableAddress>();
            // The write address joins the list only in this case. For example, a numeric input
            // part that shares one address yields just [ReadAddress], while one with separate
            // addresses yields [WriteAddress, ReadAddress].
            if (this._model.OPAttrib == OperationAttrib.NumericDisplay || this._model.OPAttrib == OperationAttrib.NumericInput)
            {
                if (this._model.IsReadAndWriteAddressDifferent)
                {
                    result.Add(this._model.WriteAddress);
                }
            }

            result.Add(this._model.ReadAddress);
            return result;
        }

        /// <summary>
        /// Hits are tagged with the same ReadAddress and WriteAddress frames that
        /// NumericCharCommonLocationManager recognizes, so a hit's location can later be resolved
        /// by ReplaceAddressCore.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();
            if (this._model.OPAttrib == OperationAttrib.NumericDisplay || this._model.OPAttrib == OperationAttrib.NumericInput)
            {
                if (this._model.IsReadAndWriteAddressDifferent)
                {
                    result.AddRange(AddressUtils.FindAddress(this._model.WriteAddress, parentLocation.AppendNew(NumercCharCommonLocationTable.WriteAddress), filter));
                }
            }

            result.AddRange(AddressUtils.FindAddress(this._model.ReadAddress, parentLocation.AppendNew(NumercCharCommonLocationTable.ReadAddress), filter));
            return result;
        }

        protected override IAddress ReplaceAddressCore([NotNull] FenviDor.Hmi.Locating.LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            // The address is found by walking the locating context's frames through
            // NumericCharCommonLocationManager.
            return options.Replace(new NumericCharCommonLocationManager(this._model).GetData<IWritableAddress>(locatingContext), null);
        }

        private readonly INumericCharCommonPropertyModel _model;
    }
}
