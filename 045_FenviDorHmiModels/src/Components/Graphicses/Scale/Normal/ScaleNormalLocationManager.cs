/*
 * Resolves a location path inside a scale's normal settings to its min or max variable address. If
 * more frames follow, it resolves further into that address through AddressLocationManager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal
{
	public class ScaleNormalLocationManager : LocationManager
	{
		private readonly IScaleNormalModel _model;

		public ScaleNormalLocationManager([NotNull] IScaleNormalModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		/// <summary>
		/// The identity frame is dequeued before any other test, so it is consumed even when the
		/// result is false. With IsUseFlag off, every path returns false, including one with an
		/// unrecognized frame.
		/// </summary>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
			{
				throw new ArgumentNullException("locatingContext");
			}

			var identity = locatingContext.Dequeue<IdentityLocationFrame>();

			if (!this._model.IsUseFlag)
			{
				return false;
			}
			// Example: the path [MinVariablesValue], with MinValueType Variables and no further
			// frames, hands MinVariablesValue to getData and returns true. With more frames, the
			// rest of the path is resolved inside that address.
			if (identity == ScaleNormalLocationTable.MinVariablesValue)
			{
				if (this._model.MinValueType == ScaleValueType.Variables)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.MinVariablesValue);
						}
						return true;
					}
					return new AddressLocationManager(this._model.MinVariablesValue).TryGetData<object>(locatingContext, getData);
				}
				// A min slot whose type is not Variables has no address to reach, so the path
				// fails.
				return false;
			}
			if (identity == ScaleNormalLocationTable.MaxVariablesValue)
			{
				if (this._model.MaxValueType == ScaleValueType.Variables)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(this._model.MaxVariablesValue);
						}
						return true;
					}
					return new AddressLocationManager(this._model.MaxVariablesValue).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			// Only the two variable-value frames are known here; any other frame raises an
			// exception.
			throw new NotRecognizedLocationFrameException(identity);
		}
	}
}
