/*
 * Resolves a location path inside an Ethernet PLC connection model to the object it names.
 * GetDataCore takes one identity frame off the context and picks the model member that frame
 * stands for. It then either hands that member to the callback or passes the rest of the path to
 * the member's own location manager. The paths it reads are the ones
 * EthernetPLCAddressProvider.FindAddressesCore builds, and that provider uses this class to find
 * the address to replace.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC
{
    /// <summary>
    /// 表示 <see cref="IEthernetPLCModel"/> 对应的定位管理器。
    /// </summary>
    public class EthernetPLCLocationManager : LocationManager
    {
        #region Fields

        /// <summary>
        /// 数据模型。
        /// </summary>
        private readonly IEthernetPLCModel _model;

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化 <see cref="EthernetPLCLocationManager"/> 类的新实例。
        /// </summary>
        /// <param name="model">内部网络PLC数据模型。</param>
        /// <exception cref="System.ArgumentNullException">参数<paramref name="model"/>不能为 null。</exception>
        public EthernetPLCLocationManager([NotNull]IEthernetPLCModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            this._model = model;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 获取数据的核心方法。
        /// </summary>
        /// <param name="locatingContext">指示位置的定位上下文。</param>
        /// <param name="getData">将查询到的数据回传出去的委托。如果想要获得子级的数据，请在该回调函数中进行操作。</param>
        /// <returns>如果成功，获取到了数据，则返回真，否则返回假。</returns>
        /// <exception cref="NotRecognizedLocationFrameException">未知的子级位置。</exception>
        /// <exception cref="System.ArgumentNullException">参数 <paramref name="locatingContext"/> 不能为 null。</exception>
        protected override bool GetDataCore([NotNull]LocatingContext locatingContext, [CanBeNull]Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

            // Dequeue consumes the frame, so the nested manager sees only the frames after it. For
            // example, the path [HMIAddressSource, x] sends just [x] on to
            // IPAddressInputLocationManager.
            IdentityLocationFrame nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (nextFrame == EthernetPLCLocationTable.HMIAddressSource)
            {
                return new IPAddressInputLocationManager(this._model.IPAddressInputInfo).TryGetData(locatingContext, getData);
            }

            if (nextFrame == EthernetPLCLocationTable.IPPort)
            {
                return new DataLocationManager(this._model.IPPort).TryGetData(locatingContext, getData);
            }

            if (nextFrame == EthernetPLCLocationTable.AddressOfStationNo)
            {
                // A disabled station address counts as not found: the method returns false without
                // calling getData, instead of treating the frame as unknown.
                if (this._model.UseAddressStation)
                {
                    // With no frames left, the address itself is the target and goes straight to
                    // the callback. Otherwise the remaining frames name something inside that
                    // address.
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(this._model.AddressOfStationNo);
                        return true;
                    }

                    return new AddressLocationManager(this._model.AddressOfStationNo).TryGetData(locatingContext, getData);
                }
                return false;
            }

            // Any frame other than the three in EthernetPLCLocationTable raises an exception
            // instead of returning false.
            throw new NotRecognizedLocationFrameException(nextFrame);
        }

        #endregion
    }
}
