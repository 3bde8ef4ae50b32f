/*
 * Exposes the addresses of an indicator's usage settings, which exist only when DisplayType is
 * RegisterMode. In that mode GetAddresses and FindAddressesCore delegate to a new
 * IndicatorRegisterControlAddressProvider over RegisterControl; in any other mode both return
 * empty lists. Search results are placed under the RigsterControl frame, which is the frame
 * IndicatorUsageLocationManager dequeues when ReplaceAddressCore resolves an address for
 * replacement.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage
{
    /// <summary>
    /// <see cref="IIndicatorUsage"/> にある <see cref="IAddress"/> を提供します。
    /// </summary>
    public class IndicatorUsageAddressProvider : AddressProvider
    {
        #region フィールド
        private readonly IIndicatorUsage _model;
        #endregion

        #region コンストラクタ
        public IndicatorUsageAddressProvider(IIndicatorUsage model)
        {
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
            // The mode check keeps RegisterControl, which IndicatorUsageData leaves null in
            // AutoLoopMode, away from the child provider's constructor, which throws on null.
            if (_model.DisplayType == IndicatorDisplayType.RegisterMode)
                addresses.AddRange(new IndicatorRegisterControlAddressProvider(_model.RegisterControl).GetAddresses());
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchedAddresses = new List<AddressSearchResult>();
            if (_model.DisplayType == IndicatorDisplayType.RegisterMode)
                searchedAddresses.AddRange(new IndicatorRegisterControlAddressProvider(_model.RegisterControl).FindAddresses(parentLocation.AppendNew(IndicatorRegisterControlLocationTable.RigsterControl), filter));
            return searchedAddresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager consumes the context's frames to find the address, and
            // options.Replace decides the returned value.
            return options.Replace(new IndicatorUsageLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
        #endregion
    }
}
