/*
 * Reports and searches the addresses that a switch data-transfer action actually uses under its
 * current settings, not every address the model holds. The register-count word counts only when
 * the count type is Variable, and the source/aim pair comes from either the bit fields or the word
 * fields according to the data type. GetAddresses and FindAddressesCore apply the same selection
 * in the same order. Search results carry locations built from SwitchDataTransferLocationTable
 * frames, and SwitchDataTransferLocationManager resolves those frames when ReplaceAddressCore is
 * asked to swap an address.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    internal class DataTransferAddressProvider : AddressProvider
    {
        private readonly ISwitchDataTransferModel _model;

        /// <summary>
        /// Rejects a null model here, so the other members can read it without checks.
        /// </summary>
        public DataTransferAddressProvider([NotNull] ISwitchDataTransferModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Builds a new list on each call, in the order register count, source, aim. A constant
        /// count type adds no register-count entry. A data type that is neither Bit nor Word adds
        /// no source or aim entry, so the list can be empty.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addressCollection = new List<IWritableAddress>();

            #region 1. 计数器

            if (_model.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable)
            {
                addressCollection.Add(_model.RegisterCountVariableWord);
            }

            #endregion

            #region 2. 源数据, 源目标地址

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Bit)
            {
                addressCollection.Add(_model.SourceAddressBit);
                addressCollection.Add(_model.AimAddressBit);
            }

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Word)
            {
                addressCollection.Add(_model.SourceAddressWord);
                addressCollection.Add(_model.AimAddressWord);
            }

            #endregion

            return addressCollection;
        }

        /// <summary>
        /// The filter first tests each active address itself. Only an address that passes goes to
        /// AddressUtils.FindAddress, together with the same filter and a location made of
        /// parentLocation plus the matching table frame. Addresses that the current settings leave
        /// unused are never tested.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, Boolean> filter)
        {
            List<AddressSearchResult> records = new List<AddressSearchResult>();

            #region 1. 计数器

            if (_model.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable)
            {
                if (filter(_model.RegisterCountVariableWord))
                {
                    records.AddRange(AddressUtils.FindAddress(_model.RegisterCountVariableWord, parentLocation.AppendNew(SwitchDataTransferLocationTable.RegisterCountAddress), filter));
                }
            }

            #endregion

            #region 2. 源数据,源目标地址

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Bit)
            {
                if (filter(_model.SourceAddressBit))
                {
                    records.AddRange(AddressUtils.FindAddress(_model.SourceAddressBit, parentLocation.AppendNew(SwitchDataTransferLocationTable.SourceAddressBit), filter));
                }
                if (filter(_model.AimAddressBit))
                {
                    records.AddRange(AddressUtils.FindAddress(_model.AimAddressBit, parentLocation.AppendNew(SwitchDataTransferLocationTable.AimAddressBit), filter));
                }
            }

            if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Word)
            {
                if (filter(_model.SourceAddressWord))
                {
                    records.AddRange(AddressUtils.FindAddress(_model.SourceAddressWord, parentLocation.AppendNew(SwitchDataTransferLocationTable.SourceAddressWord), filter));
                }
                if (filter(_model.AimAddressWord))
                {
                    records.AddRange(AddressUtils.FindAddress(_model.AimAddressWord, parentLocation.AppendNew(SwitchDataTransferLocationTable.AimAddressWord), filter));
                }
            }
            #endregion

            return records;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Builds a new location manager over the same model on every call. The manager
            // resolves the context to the field it names, and options.Replace receives that
            // address.
            return options.Replace(new SwitchDataTransferLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
