/*
 * Resolves location paths inside an Internet PLC connection model and defines the three identity
 * frames such paths start with. GetDataCore consumes the first frame and maps it to the station
 * address, the IP-address input or the port. It then passes the rest of the path to that member's
 * location manager, or hands the member itself to the callback. InternetPLCAddressProvider builds
 * these paths when searching and resolves them through this class when replacing.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC
{
	/// <summary>
	/// 表示 <see cref="IInternetPLCModel"/> 对应的定位管理器。
	/// </summary>
	public class InternetPLCLocationManager : LocationManager
	{
		#region Fields

		private readonly IInternetPLCModel _model;

		#endregion

		#region Constructors

		/// <summary>
		/// 初始化 <see cref="InternetPLCLocationManager"/> 类的新实例。
		/// </summary>
		/// <param name="model">内部网络PLC数据模型。</param>
		/// <exception cref="System.ArgumentNullException">参数<paramref name="model"/>不能为 null。</exception>
		public InternetPLCLocationManager([NotNull]IInternetPLCModel model)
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

			// Dequeue removes the frame from the context, so each nested manager starts from the
			// frame that follows. The branches test distinct frames, so their order does not
			// change the result.
			var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();

			if (nextFrame == InternetPLCLocationTable.AddressOfStationNo)
			{
				// When the station address is disabled, the frame is recognised but nothing is
				// returned: the method gives false and the callback is not invoked.
				if (this._model.UseAddressStation)
				{
					// No remaining frames means the caller asked for the station address itself.
					// More frames are resolved inside it by an AddressLocationManager.
					if (!locatingContext.HasFrame)
					{
						getData?.Invoke(this._model.AddressOfStationNo);
						return true;
					}

					return new AddressLocationManager(this._model.AddressOfStationNo).TryGetData(locatingContext, getData);
				}
				return false;
			}

			if (nextFrame == InternetPLCLocationTable.HMIAddressSource)
			{
				return new IPAddressInputLocationManager(this._model.IPAddressInputInfo).TryGetData(locatingContext, getData);
			}

			if (nextFrame == InternetPLCLocationTable.IPPort)
			{
				return new DataLocationManager(this._model.IPPort).TryGetData(locatingContext, getData);
			}

			// Only the three frames of InternetPLCLocationTable are accepted, and anything else
			// throws.
			throw new NotRecognizedLocationFrameException(nextFrame);
		}

		#endregion
	}

    /// <summary>
    /// InternetPLC内置定位信息
    /// </summary>
    public  class InternetPLCLocationTable
    {
        /// <summary>
        /// 地址来源
        /// </summary>
         [NotNull]
        public static IdentityLocationFrame HMIAddressSource = new IdentityLocationFrame(nameof(HMIAddressSource));

        /// <summary>
        /// IP端口号
        /// </summary>
         [NotNull]
        public static IdentityLocationFrame IPPort = new IdentityLocationFrame(nameof(InternetPLCModel.IPPort));

        /// <summary>
        /// 设备站号地址
        /// </summary>
         [NotNull]
        public static IdentityLocationFrame AddressOfStationNo = new IdentityLocationFrame(nameof(InternetPLCModel.AddressOfStationNo));
    }
}
