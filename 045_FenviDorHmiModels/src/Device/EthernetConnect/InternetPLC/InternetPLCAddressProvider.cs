/*
 * Exposes the addresses of an Internet PLC connection model for enumeration, search and replace.
 * Each call wraps the model's port data and IP-address input in short-lived child providers, and
 * includes the station-number address only while UseAddressStation is true. Found addresses are
 * located with frames from InternetPLCLocationTable. ReplaceAddressCore turns such a location back
 * into an address through InternetPLCLocationManager, which reads those same frames.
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

namespace FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC
{
    /// <summary>
    /// 提供 <see cref="IInternetPLCModel"/> 的地址信息。
    /// </summary>
    public class InternetPLCAddressProvider:AddressProvider
    {
        #region Fields

        private readonly IInternetPLCModel _model;

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化 <see cref="InternetPLCAddressProvider"/> 类的新实例。
        /// </summary>
        /// <param name="model">内部网络PLC数据模型。</param>
        public InternetPLCAddressProvider([NotNull]IInternetPLCModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            // Only a reference is kept, so each call reads the model's state at that moment.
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
            // Port addresses come first here, then IP-address input addresses, then the station
            // address when it is enabled. The Ethernet PLC provider lists the first two the other
            // way round, so callers should not expect one order across device kinds.
            var result = new List<IWritableAddress>();

            result.AddRange(new DataAddressProvider(_model.IPPort).GetAddresses());
            result.AddRange(new IPAddressInputAddressProvider(_model.IPAddressInputInfo).GetAddresses());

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

            // Every child search extends the parent location by exactly one frame, for example
            // parent plus IPPort for port hits. InternetPLCLocationManager dequeues that frame
            // first and then hands the rest on.
            result.AddRange(new DataAddressProvider(_model.IPPort).FindAddresses(parentLocation.AppendNew(InternetPLCLocationTable.IPPort), filter));
            result.AddRange(new IPAddressInputAddressProvider(_model.IPAddressInputInfo).FindAddresses(parentLocation.AppendNew(InternetPLCLocationTable.HMIAddressSource), filter));

            if (this._model.UseAddressStation)
            {
                // Searching the station address only when it is enabled keeps search results in
                // line with GetAddresses and with the false result the location manager gives for
                // a disabled station.
                result.AddRange(AddressUtils.FindAddress(this._model.AddressOfStationNo, parentLocation.AppendNew(InternetPLCLocationTable.AddressOfStationNo), filter));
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
            // The location in the context is resolved to the writable address it names, and the
            // options decide what replaces it.
            return options.Replace(new InternetPLCLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
