/*
 * Resolves a location path that points into an IP address input. The only frame it recognises is
 * Variable, and it applies only when the input's type is Variable. With no frames left, it hands
 * the model's address to the callback. With frames left, it passes the rest to an
 * AddressLocationManager for that address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.IPAddressInput
{
	public class IPAddressInputLocationManager : LocationManager
	{
		private readonly IIPAddressInputModel _model;

		public IPAddressInputLocationManager([NotNull] IIPAddressInputModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			_model = model;
		}

		/// <summary>
		/// Consumes one frame. It returns false when the input is not of type Variable and throws
		/// for any other frame.
		/// </summary>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
			{
				throw new ArgumentNullException("locatingContext");
			}
			var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
			if (locationFrame == IPAddressInputLocationTable.Variable)
			{
				if (_model.Type == IPAddressInputType.Variable)
				{
					// The path ends at the address itself, so the AddressModel is handed over as
					// the located data.
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.Variable);
						}
						return true;
					}
					return new AddressLocationManager(_model.Variable).TryGetData(locatingContext, getData);
				}
				return false;
			}
			throw new NotRecognizedLocationFrameException(locationFrame);
		}
	}
}
