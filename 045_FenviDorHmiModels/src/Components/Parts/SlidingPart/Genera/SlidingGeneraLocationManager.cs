/*
 * Resolves a location path inside a sliding part's value settings to the object it points at.
 * GetDataCore takes the first frame off the context and matches it against the frames of
 * SlidingGeneraLocationTable. It then either returns the read address itself or hands the rest of
 * the path to the address or number location manager for that field.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera
{
	internal class SlidingGeneraLocationManager : LocationManager
	{
		private readonly ISlidingGeneraModel _model;

		public SlidingGeneraLocationManager([NotNull]ISlidingGeneraModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			_model = model;
		}

		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
			{
				throw new ArgumentNullException("locatingContext");
			}

			var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
			if(locationFrame == SlidingGeneraLocationTable.ReadAddress)
			{
				// With no frames left, the path ends at the read address, so that address is the
				// data; getData is optional, and true still reports the match.
				if(!locatingContext.HasFrame)
				{
					if(getData != null)
					{
						getData(_model.ReadAddress);
					}
					return true;
				}
				return new AddressLocationManager(_model.ReadAddress).TryGetData(locatingContext, getData);
			}

			if(locationFrame == SlidingGeneraLocationTable.MinValue)
			{
				return new NumberLocationManager(_model.Minimun).TryGetData(locatingContext, getData);
			}

			if (locationFrame == SlidingGeneraLocationTable.MaxValue)
			{
				return new NumberLocationManager(_model.Maximun).TryGetData(locatingContext, getData);
			}

			// Any other frame does not belong to this table, so the path cannot be resolved here.
			throw new NotRecognizedLocationFrameException(locationFrame);
		}
	}
}
