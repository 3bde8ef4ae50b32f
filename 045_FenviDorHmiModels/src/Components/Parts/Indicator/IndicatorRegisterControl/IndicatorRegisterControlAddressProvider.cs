/*
 * Collects and locates the addresses held by an indicator's register control. It picks one of
 * three child configurations by ControlType. GetAddresses and FindAddressesCore each build a fresh
 * child provider for the Bit, Word or Combined model and delegate to it, so results follow the
 * model's current settings. FindAddressesCore also extends the parent location with a frame naming
 * the child it searched. ReplaceAddressCore resolves the address at a locating context through
 * IndicatorRegisterControlLocationManager and hands it to the replace options.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl
{
    /// <summary>
    /// <see cref="IIndicatorRegisterControl"/> にある <see cref="IAddress"/> を提供します。
    /// </summary>
    public class IndicatorRegisterControlAddressProvider : AddressProvider
    {
        #region フィールド
        /// <summary>
        /// The model is read afresh on every call and the provider keeps no other state, so later
        /// changes to ControlType or to the child models are picked up without rebuilding the
        /// provider.
        /// </summary>
        private readonly IIndicatorRegisterControl _model;
        #endregion

        #region コンストラクタ
        public IndicatorRegisterControlAddressProvider(IIndicatorRegisterControl model)
        {
            // Rejecting null here lets every method dereference _model without further checks.
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 現在設定されているアドレスを表す <see cref="IEnumerable{T}"/> を返します。
        /// </summary>
        /// <returns>現在設定されているアドレスを表す <see cref="IEnumerable{T}"/>。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            // ControlType holds a single value, so at most one of the three branches adds
            // anything. A value that matches none of them yields an empty list rather than an
            // error.
            if (_model.ControlType == RegisterControlType.BitRegister)
                addresses.AddRange(new IndicatorBitAddressProvider(_model.Bit).GetAddresses());
            if (_model.ControlType == RegisterControlType.WordRegister)
                addresses.AddRange(new IndicatorWordAddressProvider(_model.Word).GetAddresses());
            if (_model.ControlType == RegisterControlType.MultiBitCombine)
                addresses.AddRange(new IndicatorCombinedAddressProvider(_model.Combined).GetAddresses());
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchedAddresses = new List<AddressSearchResult>();
            // The appended frame (Bit, Word or Combined) becomes part of each result's location
            // and records which child the address came from. For example, a bit-register address
            // found under parent P is reported at P followed by the Bit frame.
            if (_model.ControlType == RegisterControlType.BitRegister)
                searchedAddresses.AddRange(new IndicatorBitAddressProvider(_model.Bit).FindAddresses(parentLocation.AppendNew(IndicatorRegisterControlLocationTable.Bit), filter));
            if (_model.ControlType == RegisterControlType.WordRegister)
                searchedAddresses.AddRange(new IndicatorWordAddressProvider(_model.Word).FindAddresses(parentLocation.AppendNew(IndicatorRegisterControlLocationTable.Word), filter));
            if (_model.ControlType == RegisterControlType.MultiBitCombine)
                searchedAddresses.AddRange(new IndicatorCombinedAddressProvider(_model.Combined).FindAddresses(parentLocation.AppendNew(IndicatorRegisterControlLocationTable.Combined), filter));
            return searchedAddresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The address is looked up through the location manager using the context, not chosen
            // by ControlType. options.Replace receives it, and its result is returned unchanged.
            return options.Replace(new IndicatorRegisterControlLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
        #endregion
    }
}
