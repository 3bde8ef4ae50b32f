/*
 * Resolves a location path under the email configuration to one of its two status addresses.
 * GetDataCore dequeues one identity frame and matches it against SendStatus or ReturnStatus. If
 * more frames remain, it hands the rest of the path to an AddressLocationManager for that address;
 * otherwise it passes the address itself to the optional callback. Locating returns false when
 * email is off or output mode is off, matching the states in which the address provider exposes
 * nothing. Any other frame throws NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 邮件定位管理类。
	/// </summary>
	public class EmailConfigLocationManager : LocationManager
	{
		readonly IEmailConfigModel _model;

		/// <summary>
		/// 初始化<see cref="EmailConfigLocationManager"/>类的新实例。
		/// </summary>
		/// <param name="model">邮件配置的模型。</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> 为 null。</exception>
		public EmailConfigLocationManager([NotNull] IEmailConfigModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		#region Overrides of LocationManager

		/// <summary>
		/// 获取数据。
		/// </summary>
		/// <param name="locatingContext">定位上下文实例。</param>
		/// <param name="getData">跳转到目标位置时需要执行的委托。</param>
		/// <returns>是否定位成功。</returns>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			// The frame is consumed from the context, so the frames left over are the ones under
			// the chosen address.
			var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

			if (locationFrame == EmailConfigLocationTable.SendStatus)
			{
				if (_model.UseEmail && _model.IsOutput)
				{
					// Further frames point inside the address, so the rest of the resolution is
					// handed to the address's own manager.
					if (locatingContext.HasFrame)
					{
						return (new AddressLocationManager(_model.SendStatus)).TryGetData(locatingContext, getData);
					}
					// The callback is optional; without it, true only confirms that the location
					// exists.
					if (getData != null)
					{
						getData(_model.SendStatus);
					}
					return true;
				}
				// The frame is recognised but the address is inactive, so the result is false
				// rather than an exception.
				return false;
			}
			if (locationFrame == EmailConfigLocationTable.ReturnStatus)
			{
				if (_model.UseEmail && _model.IsOutput)
				{
					if (locatingContext.HasFrame)
					{
						return (new AddressLocationManager(_model.ReturnStatus)).TryGetData(locatingContext, getData);
					}

					if (getData != null)
					{
						getData(_model.ReturnStatus);
					}
					return true;
				}
				return false;
			}
			// Only the two table frames are valid at this level.
			throw new NotRecognizedLocationFrameException(locationFrame);
		}

		#endregion
	}
}
