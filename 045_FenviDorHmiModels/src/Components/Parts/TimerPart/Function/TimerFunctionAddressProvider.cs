/*
 * Gathers, searches and replaces the writable addresses that a timer function model refers to.
 * Which addresses count depends on the model's bit or word mode and, in word mode, on its Add,
 * Minus or other function setting. GetAddresses returns the bare addresses. FindAddressesCore
 * returns each address with a location built from TimerFunctionLocationTable frames, but only
 * while StatusSetting is on. ReplaceAddressCore resolves such a location through
 * TimerFunctionLocationManager, so the frames appended here must be ones that manager recognises
 * under the same model state.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.Function
{
    public class TimerFunctionAddressProvider : AddressProvider
    {
        private readonly ITimerFunctionModel _model;

        /// <summary>
        /// Rejects a null model up front, so the other members can use _model without checks.
        /// </summary>
        public TimerFunctionAddressProvider([NotNull] ITimerFunctionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> list = new List<IWritableAddress>();
            // Bit mode contributes only BitAddress. A SettingBitAndWord value that is neither
            // BitSetting nor WordSetting leaves the list empty.
            if (_model.SettingBitAndWord == SettingBitAndWordType.BitSetting)
            {
                list.Add(_model.BitAddress);
            }
            else if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
            {
                // Add mode reads SubtractionValue, MinValue and MaxValue, and Minus mode reads
                // their Minus counterparts. Any other setting falls back to SettingValue alone.
                if (_model.TimerFunctionSetting == TimerFunctionSettingType.Add)
                {
                    // A data value can yield any number of addresses, so DataAddressProvider
                    // expands it instead of the value being added as one entry.
                    list.AddRange(new DataAddressProvider(_model.SubtractionValue).GetAddresses());
                    list.AddRange(new DataAddressProvider(_model.MinValue).GetAddresses());
                    list.AddRange(new DataAddressProvider(_model.MaxValue).GetAddresses());
                }
                else if (_model.TimerFunctionSetting == TimerFunctionSettingType.Minus)
                {
                    list.AddRange(new DataAddressProvider(_model.MinusSubtractionValue).GetAddresses());
                    list.AddRange(new DataAddressProvider(_model.MinusMinValue).GetAddresses());
                    list.AddRange(new DataAddressProvider(_model.MinusMaxValue).GetAddresses());
                }
                else
                {
                    list.AddRange(new DataAddressProvider(_model.SettingValue).GetAddresses());
                }
                // Every word-mode branch adds WordAddress after its value addresses.
                list.Add(_model.WordAddress);
            }
            // Unlike FindAddressesCore, this method does not check StatusSetting.
            return list;

        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            // With StatusSetting off, the empty list is returned. TimerFunctionLocationManager
            // also answers false for these frames in that state.
            if (!_model.StatusSetting)
                return results;

            if (_model.SettingBitAndWord == SettingBitAndWordType.BitSetting)
            {
                // Each result's location is the parent location plus the frame naming the field it
                // came from; ReplaceAddressCore later walks those frames back.
                results.AddRange(AddressUtils.FindAddress(_model.BitAddress, parentLocation.AppendNew(TimerFunctionLocationTable.BitAddress), filter));
            }
            else if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
            {
                if (_model.TimerFunctionSetting == TimerFunctionSettingType.Add)
                {
                    // The nested provider receives the field's location as its parent, so its
                    // results sit below the SubtractionValue frame.
                    results.AddRange(new DataAddressProvider(_model.SubtractionValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.SubtractionValue), filter));
                    results.AddRange(new DataAddressProvider(_model.MinValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.MinValue), filter));
                    results.AddRange(new DataAddressProvider(_model.MaxValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.MaxValue), filter));
                }
                else if (_model.TimerFunctionSetting == TimerFunctionSettingType.Minus)
                {
                    results.AddRange(new DataAddressProvider(_model.MinusSubtractionValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.MinusSubtractionValue), filter));
                    results.AddRange(new DataAddressProvider(_model.MinusMinValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.MinusMinValue), filter));
                    results.AddRange(new DataAddressProvider(_model.MinusMaxValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.MinusMaxValue), filter));
                }
                else
                {
                    // This branch covers every setting other than Add and Minus and is tagged with
                    // the SettingValue frame.
                    results.AddRange(new DataAddressProvider(_model.SettingValue).FindAddresses(parentLocation.AppendNew(TimerFunctionLocationTable.SettingValue), filter));
                }
                results.AddRange(AddressUtils.FindAddress(_model.WordAddress, parentLocation.AppendNew(TimerFunctionLocationTable.WordAddress), filter));
            }
            return results;
        }

        /// <summary>
        /// The location manager walks the locating context to the IWritableAddress stored there,
        /// and options.Replace receives it with null as the second argument; its result is what
        /// this method returns.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new TimerFunctionLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
