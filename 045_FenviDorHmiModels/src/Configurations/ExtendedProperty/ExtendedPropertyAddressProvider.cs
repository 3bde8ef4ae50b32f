/*
 * Gathers and searches the addresses used by an extended property model by handing each part to
 * its own provider. The history data save part is always included, the sign address only when
 * IsUseSignAddress is set, and the DB operation part only when its data exists and UseDbOpeartion
 * is true. GetAddresses and FindAddressesCore test the same conditions, so listing and searching
 * cover the same parts. Replacement goes through ExtendedPropertyLocationManager, which resolves
 * the address the locating context points at.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    /// <summary>
    /// Extended property address provider
    /// </summary>
    public class ExtendedPropertyAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model is only read. Every call builds new sub-providers from its current property
        /// values, so edits made between calls show up in the next result.
        /// </summary>
        private readonly IExtendedPropertyModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedPropertyAddressProvider"/> class.
        /// </summary>
        public ExtendedPropertyAddressProvider([NotNull]IExtendedPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        #region Overrides of LeafAddressProvider

        /// <summary>
        /// Gets the addresses.
        /// </summary>
        /// <returns>The addresses.</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // History data save addresses are added first and without a condition, so
            // HistoryDataSaveInfo must not be null. Sign addresses and DB operation addresses
            // follow in that order.
            list.AddRange(new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).GetAddresses());
            if (_model.IsUseSignAddress)
            {
                list.AddRange(new CharAddressProvider(_model.SignAddress).GetAddresses());
            }
            // The null test runs before the flag is read and && short-circuits, so a model without
            // DB operation data adds nothing from it.
            if (_model.HistoryDataSaveInfo.DbOperationData != null
               && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                list.AddRange(new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).GetAddresses());
            }
            return list;
        }

        #endregion

        #region Overrides of AddressProvider

        /// <summary>
        /// Perform the concrete find addresses behaviour.
        /// </summary>
        /// <param name="parentLocation">The parent location.</param>
        /// <param name="filter">The address filter.</param>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // Each part is searched under its own child location, made by appending an
            // ExtendedPropertyLocationTable entry to the parent. A result therefore records which
            // part of the extended property it came from.
            list.AddRange(new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.HistoryDataSaveInfo), filter));
            if (_model.IsUseSignAddress)
            {
                list.AddRange(new CharAddressProvider(_model.SignAddress).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.SignAddress), filter));
            }
            if (_model.HistoryDataSaveInfo.DbOperationData != null
               && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                list.AddRange(new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.DbOperation), filter));
            }
            return list;
        }

        /// <summary>
        /// Perform the concrete replace address behaviour.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="options">The options.</param>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager fetches the writable address the context points at, and the
            // options decide what replaces it. The value returned is whatever options.Replace
            // returns.
            return options.Replace(new ExtendedPropertyLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion

    }
}
