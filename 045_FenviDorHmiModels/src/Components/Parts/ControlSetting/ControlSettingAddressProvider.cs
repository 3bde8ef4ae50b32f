/*
 * Gathers the addresses that a control-settings model refers to, for listing, searching and
 * replacing. GetAddresses and FindAddressesCore walk the same five sources in the same order.
 * First come the visibility-condition addresses, but only when the enable type is Condition. Then
 * come the before bit, before word, after bit and after word addresses, each only when its notice
 * flag is set. FindAddressesCore tags each match with the parent location plus a frame from
 * ControlSettingsPropertyLocationTable. ReplaceAddressCore resolves such a location back to an
 * address through ControlSettingsPropertyLocationManager, so the frames used here must be ones
 * that manager recognises.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSetting
{
    /// <summary>
    /// Holds only the model, so each call reads the model's current flags and results follow later
    /// edits to it.
    /// </summary>
    internal class ControlSettingAddressProvider : AddressProvider
    {
        private readonly IControlSettingsPropertyModel _model;

        public ControlSettingAddressProvider([NotNull] IControlSettingsPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        ///     获取当前配置引用的所有地址的集合
        /// </summary>
        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // A new list is built on each call, and switched-off entries are skipped rather than
            // added as nulls. For example, with only IsNoticeWordAddressAfter set, the result
            // holds just AfterWordAddress.
            List<IWritableAddress> addresses = new List<IWritableAddress>();
            if (_model.EnableType == ControlSettingsEnableType.Condition)
            {
                // Visibility addresses count only for the Condition enable type; otherwise
                // VisibilityInfo is ignored even if it holds addresses.
                addresses.AddRange(new GraphicsVisibilityAddressProvider(_model.VisibilityInfo).GetAddresses());
            }
            if (_model.IsNoticeBitAddressBefore)
            {
                addresses.Add(_model.BeforeBitAddress);
            }
            if (_model.IsNoticeWordAddressBefore)
            {
                addresses.Add(_model.BeforeWordAddress);
            }
            if (_model.IsNoticeBitAddressAfter)
            {
                addresses.Add(_model.AfterBitAddress);
            }
            if (_model.IsNoticeWordAddressAfter)
            {
                addresses.Add(_model.AfterWordAddress);
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> results = new List<AddressSearchResult>();
            if (_model.EnableType == ControlSettingsEnableType.Condition)
            {
                // Visibility results are nested under the GraphicsVisibilityCondition frame, which
                // the location manager hands on to GraphicsVisibilityLocationManager.
                results.AddRange(
                    new GraphicsVisibilityAddressProvider(_model.VisibilityInfo).FindAddresses(
                        parentLocation.AppendNew(
                            ControlSettingsPropertyLocationTable.GraphicsVisibilityCondition),
                        filter));
            }
            if (_model.IsNoticeBitAddressBefore)
            {
                // AddressUtils.FindAddress applies the filter to this one address and records any
                // result under its own frame, which the location manager maps back to
                // BeforeBitAddress.
                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.BeforeBitAddress,
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.BeforeBitAddress),
                        filter));
            }
            if (_model.IsNoticeWordAddressBefore)
            {
                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.BeforeWordAddress,
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.BeforeWordAddress),
                        filter));
            }
            if (_model.IsNoticeBitAddressAfter)
            {
                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.AfterBitAddress,
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.AfterBitAddress),
                        filter));
            }
            if (_model.IsNoticeWordAddressAfter)
            {
                results.AddRange(
                    AddressUtils.FindAddress(
                        _model.AfterWordAddress,
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.AfterWordAddress),
                        filter));
            }
            return results;
        }

        /// <summary>
        ///     对当前范围内的地址执行替换
        /// </summary>
        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager follows the locating context to the IWritableAddress it names,
            // and options.Replace then works on that address with null as its second argument.
            return
                options.Replace(
                    new ControlSettingsPropertyLocationManager(_model).GetData<IWritableAddress>(
                        locatingContext), null);
        }
    }
}
