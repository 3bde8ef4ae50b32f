/*
 * Gathers the writable addresses of an operation log configuration from the nested parts that own
 * them: history data saving, the optional sign address and the optional database operation. Each
 * part is handled by its own provider. Search results are placed under the matching
 * ExtendedPropertyLocationTable frame so they can be resolved again later. Replacement resolves
 * the location through ExtendedPropertyLocationManager and applies the options to the address it
 * returns.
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
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.OperationLog
{
    public class OperaLogConfigAddressProvider : AddressProvider
    {
        private readonly IExtendedPropertyModel _model;

        public OperaLogConfigAddressProvider([NotNull] IExtendedPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Built eagerly into a list, so the model's flags are read at call time; history save
            // addresses always come first, then sign addresses, then database addresses.
            List<IWritableAddress> addressList = new List<IWritableAddress>();
            addressList.AddRange(new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).GetAddresses());
            if (_model.IsUseSignAddress)
            {
                addressList.AddRange(new CharAddressProvider(_model.SignAddress).GetAddresses());
            }
            if (_model.HistoryDataSaveInfo.DbOperationData!=null && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)//因为数据库开关上下位机都有，故不能单纯用上下位机_model.EnableDbUpload的来判断
            {
                addressList.AddRange(new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).GetAddresses()); 
            }
            return addressList;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
        {
            // The order and conditions match GetAddresses, so searching and listing cover the same
            // addresses; DbOperationData is null-checked before its UseDbOpeartion flag is read.
            List<AddressSearchResult> resultList = new List<AddressSearchResult>();
            resultList.AddRange(new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.HistoryDataSaveInfo), filter));
            if (_model.IsUseSignAddress)
            {
                resultList.AddRange(new CharAddressProvider(_model.SignAddress).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.SignAddress), filter));
            }
            if (_model.HistoryDataSaveInfo.DbOperationData != null && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)//因为数据库开关上下位机都有，故不能单纯用上下位机_model.EnableDbUpload的来判断
            {
                resultList.AddRange(new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).FindAddresses(parentLocation.AppendNew(ExtendedPropertyLocationTable.DbOperation), filter));
            }
            return resultList;
        }

        /// <summary>
        /// The location must lead to a writable address, because GetData is asked for an
        /// IWritableAddress.
        /// </summary>
        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            return options.Replace(new ExtendedPropertyLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
