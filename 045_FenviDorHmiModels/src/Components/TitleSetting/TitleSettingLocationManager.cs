/*
 * Follows a location path into a title-setting model. It takes the next identity frame from the
 * context. For the TextLib frame, when checking applies, it passes the text library id to the
 * optional callback; any other frame throws NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.TitleSetting
{
	public class TitleSettingLocationManager : FenviDor.Hmi.Models.Locating.LocationManager
	{
		private readonly ITitleSettingModel _model;

		public TitleSettingLocationManager([NotNull] ITitleSettingModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			_model = model;
		}

		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");

			// Dequeue consumes the frame, so each call moves the context one step down the path.
			var frame = locatingContext.Dequeue<IdentityLocationFrame>();

			// TextLib builds a new frame on every read, so this match depends on how
			// IdentityLocationFrame compares.
			if (frame == TitleSettingLocationTable.TextLib)
			{
				if (_model.IsNeedCheckRule)
				{
					if (getData != null)
						getData(_model.TextLibID);
					// True means the location exists, even when no callback was supplied.
					return true;
				}
				else
					return false;
			}
			else
				throw new NotRecognizedLocationFrameException(frame);
		}
	}
}
