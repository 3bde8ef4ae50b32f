/*
 * Resolves a location path inside a notice model to the value stored there. GetDataCore takes the
 * next identity frame off the context and matches it against the six frames in
 * DataTransmissionNoticeLocationTable. A matching frame whose feature is disabled yields false,
 * and an unrecognized frame throws. Macro frames end the path and deliver the Guid. Address frames
 * deliver the address itself when no frames remain, or pass the remaining frames to an
 * AddressLocationManager for the address's inner parts.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice
{
	internal class DataTransmissionNoticeLocationManager : LocationManager
	{
		/// <summary>
		/// 数据传送提醒。
		/// </summary>
		private readonly FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel _model;

		public DataTransmissionNoticeLocationManager(
			[NotNull] FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel model)
		{
			if (model == null) throw new ArgumentNullException(nameof(model));

			this._model = model;
		}

		#region Overrides of LocationManager

		protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
		{
			if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

			// Dequeue consumes the frame, so any frames still left describe parts below this
			// setting; the HasFrame checks below rely on that.
			var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
			// Each table property builds a new frame on every read, so these comparisons match
			// only if IdentityLocationFrame's == compares by value rather than by reference.
			if (locationFrame == DataTransmissionNoticeLocationTable.TriggerMacroBefore)
			{
				if (this._model.IsTriggerMacroBefore)
				{
					// getData is optional. With null, the call only tests whether the location
					// resolves. For example, the path TriggerMacroBefore returns true when the
					// trigger is enabled and false when it is disabled, and no data is delivered
					// either way.
					if (getData != null)
					{
						getData(this._model.TriggerMacroBefore);
					}
					return true;
				}
				return false;
			}
			if (locationFrame == DataTransmissionNoticeLocationTable.TriggerMacroAfter)
			{
				if (this._model.IsTriggerMacroAfter)
				{
					if (getData != null)
					{
						getData(this._model.TriggerMacroAfter);
					}
					return true;
				}
				return false;
			}
			if (locationFrame == DataTransmissionNoticeLocationTable.BeforeBitAddress)
			{
				if (this._model.IsNoticeBitAddressBefore)
				{
					// Example: the path [BeforeBitAddress] ends here and delivers the whole
					// address. The path [BeforeBitAddress, x] leaves x in the context for
					// AddressLocationManager to resolve.
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.BeforeBitAddress);
						}
						return true;
					}
					return new AddressLocationManager(this._model.BeforeBitAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			if (locationFrame == DataTransmissionNoticeLocationTable.BeforeWordAddress)
			{
				if (this._model.IsNoticeWordAddressBefore)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.BeforeWordAddress);
						}
						return true;
					}
					return new AddressLocationManager(this._model.BeforeWordAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			if (locationFrame == DataTransmissionNoticeLocationTable.AfterBitAddress)
			{
				if (this._model.IsNoticeBitAddressAfter)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.AfterBitAddress);
						}
						return true;
					}
					return new AddressLocationManager(this._model.AfterBitAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			if (locationFrame == DataTransmissionNoticeLocationTable.AfterWordAddress)
			{
				if (this._model.IsNoticeWordAddressAfter)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.AfterWordAddress);
						}
						return true;
					}
					return new AddressLocationManager(this._model.AfterWordAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			// A frame outside the table throws instead of returning false. So false means a known
			// setting that is disabled, or one the address manager could not resolve further.
			throw new NotRecognizedLocationFrameException(locationFrame);
		}
		#endregion
	}
}
