/*
 * Exposes the addresses held by an Ethernet PLC connection model for enumeration, search and
 * replace. Each call builds short-lived child providers over the model's IP-address input and port
 * data, and adds the station-number address only while UseAddressStation is on. Search results
 * carry locations made from the frames in EthernetPLCLocationTable, and replacement resolves such
 * a location back to an address through EthernetPLCLocationManager. Both classes must therefore
 * use the same frame for the same member.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC
{
    /// <summary>
    /// 以太网地址提供程序。
    /// </summary>
    public class EthernetPLCAddressProvider : AddressProvider
    {
        #region Fields

        /// <summary>
        /// 数据模型。
        /// </summary>
        private readonly IEthernetPLCModel _model;

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化 <see cref="EthernetPLCAddressProvider"/> 类的新实例。
        /// </summary>
        /// <param name="model">数据模型。</param>
        public EthernetPLCAddressProvider([NotNull]IEthernetPLCModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            // The model is kept by reference, so every call reflects its current state, including
            // the current UseAddressStation flag.
            _model = model;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 获取所有地址。
        /// </summary>
        /// <returns>返回 <see cref="IWritableAddress"/>。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The order is IP-address input addresses, then port addresses, then the station
            // address. With UseAddressStation off, the list simply lacks that last entry.
            var result = new List<IWritableAddress>();
            result.AddRange(new IPAddressInputAddressProvider(this._model.IPAddressInputInfo).GetAddresses());
            result.AddRange(new DataAddressProvider(this._model.IPPort).GetAddresses());
            if (this._model.UseAddressStation)
            {
                result.Add(this._model.AddressOfStationNo);
            }
            return result;
        }


        /// <summary>
        /// 查找指定条件的地址的核心方法。
        /// </summary>
        /// <param name="parentLocation">指示上下文环境位置的父容器位置。</param>
        /// <param name="filter">过滤器。</param>
        /// <returns>搜索结果。</returns>
        /// <exception cref="System.ArgumentNullException">参数<paramref name="parentLocation"/>或参数<paramref name="filter"/>不能为 null。</exception>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull]Location parentLocation, [NotNull]Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            // Each child search gets the parent location extended by one identity frame. A hit
            // inside the IP input is therefore located as parent plus HMIAddressSource plus the
            // child's own frames, and the location manager dequeues the frames in that same order.
            result.AddRange(new IPAddressInputAddressProvider(this._model.IPAddressInputInfo).FindAddresses(parentLocation.AppendNew(EthernetPLCLocationTable.HMIAddressSource), filter));
            result.AddRange(new DataAddressProvider(this._model.IPPort).FindAddresses(parentLocation.AppendNew(EthernetPLCLocationTable.IPPort), filter));

            if (this._model.UseAddressStation)
            {
                // The station address is searched only while it is enabled. This matches
                // GetAddresses and the location manager, which returns false for this frame when
                // the flag is off.
                result.AddRange(AddressUtils.FindAddress(this._model.AddressOfStationNo, parentLocation.AppendNew(EthernetPLCLocationTable.AddressOfStationNo), filter));
            }
            return result;
        }

        /// <summary>
        /// 替换地址。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="options">替换选项。</param>
        /// <returns>返回 <see cref="IAddress"/>。</returns>
        /// <exception cref="System.ArgumentNullException">参数<paramref name="options"/>或参数<paramref name="locatingContext"/>不能为 null。</exception>
        protected override IAddress ReplaceAddressCore([NotNull]LocatingContext locatingContext, [NotNull]AddressReplaceOptions options)
        {
            // A new location manager resolves the context's remaining frames to the writable
            // address they name, and options.Replace produces the result from that address.
            return options.Replace(new EthernetPLCLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
