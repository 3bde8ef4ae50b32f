/*
 * Exposes the addresses that one plan task uses, so address listing, search and replace can reach
 * them. GetAddresses and FindAddressesCore test the same flags in the same order: the enable
 * address when enable control is on, and the start address when the task is address-triggered.
 * Then, for the start and the end execute info, they take the bit address if set, and the byte
 * address plus any addresses inside its setting value if set. FindAddressesCore also tags each hit
 * with a location path built from PlanTaskConfigLocationTable entries, while ReplaceAddressCore
 * resolves its target through PlanTaskDetailsLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.SearchAndReplace.Address;

using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    public class PlanTaskDetailsAddressProvider : AddressProvider
    {
        /// <summary>
        /// Read at enumeration time, not at construction, so flag changes made after the provider
        /// is created still decide what is yielded.
        /// </summary>
        private readonly IPlanTaskModel _model;
        public PlanTaskDetailsAddressProvider([NotNull] IPlanTaskModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // An address behind a switched-off option is skipped, not yielded as null, so
            // consumers see only addresses whose option is on.
            if (_model.IsEnableControl)
            {
                yield return _model.EnableAddress;
            }
            if (_model.Model == PlanTaskModelType.Address)
            {
                yield return _model.StartAddress;
            }
            if (_model.AtStartExcuteInfo.IsSetBit)
            {
                yield return _model.AtStartExcuteInfo.BitAddress;
            }
            if (_model.AtStartExcuteInfo.IsSetByte)
            {
                yield return _model.AtStartExcuteInfo.ByteAddress;
                // The setting value can itself reference addresses; DataAddressProvider yields
                // those right after the byte address.
                foreach (var addr in new DataAddressProvider(_model.AtStartExcuteInfo.SettingValue).GetAddresses())
                {
                    yield return addr;
                }
            }

            if (_model.AtEndExcuteInfo.IsSetBit)
            {
                yield return _model.AtEndExcuteInfo.BitAddress;
            }
            if (_model.AtEndExcuteInfo.IsSetByte)
            {
                yield return _model.AtEndExcuteInfo.ByteAddress;
                foreach (var addr in new DataAddressProvider(_model.AtEndExcuteInfo.SettingValue).GetAddresses())
                {
                    yield return addr;
                }
            }
        }

        /// <summary>
        /// Paths nest per segment. For example, the start byte address lands under parentLocation,
        /// then ExcuteInfos, then AtStartExcuteInfo, then StartByteAddress.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.IsEnableControl)
            {
                foreach (var addrRes in _model.EnableAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.EnableAddress), filter))
                {
                    yield return addrRes;
                }
            }
            if (_model.Model == PlanTaskModelType.Address)
            {
                foreach (var addrRes in _model.StartAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.StartAddress), filter))
                {
                    yield return addrRes;
                }
            }
            if (_model.AtStartExcuteInfo.IsSetBit)
            {
                foreach (var addrRes in _model.AtStartExcuteInfo.BitAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo).AppendNew(PlanTaskConfigLocationTable.StartBitAddress), filter))
                {
                    yield return addrRes;
                }
            }
            if (_model.AtStartExcuteInfo.IsSetByte)
            {
                foreach (var addrRes in _model.AtStartExcuteInfo.ByteAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo).AppendNew(PlanTaskConfigLocationTable.StartByteAddress), filter))
                {
                    yield return addrRes;
                }
                // Setting-value hits sit under StartSettingValue, next to the byte address entry
                // rather than beneath it.
                foreach (var addrRes in new DataAddressProvider(_model.AtStartExcuteInfo.SettingValue).FindAddresses(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo).AppendNew(PlanTaskConfigLocationTable.StartSettingValue), filter))
                {
                    yield return addrRes;
                }
            }

            // The end execute info mirrors the start block but uses the End* location entries.
            if (_model.AtEndExcuteInfo.IsSetBit)
            {
                foreach (var addrRes in _model.AtEndExcuteInfo.BitAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo).AppendNew(PlanTaskConfigLocationTable.EndBitAddress), filter))
                {
                    yield return addrRes;
                }
            }
            if (_model.AtEndExcuteInfo.IsSetByte)
            {
                foreach (var addrRes in _model.AtEndExcuteInfo.ByteAddress.FindAddress(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo).AppendNew(PlanTaskConfigLocationTable.EndByteAddress), filter))
                {
                    yield return addrRes;
                }
                foreach (var addrRes in new DataAddressProvider(_model.AtEndExcuteInfo.SettingValue).FindAddresses(parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos).AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo).AppendNew(PlanTaskConfigLocationTable.EndSettingValue), filter))
                {
                    yield return addrRes;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Unlike search, replacement does not recheck the flags here: the locating context
            // alone picks the address through a location manager over the same model, and the
            // result of options.Replace is returned as is.
            return options.Replace(new PlanTaskDetailsLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
