/*
 * Resolves a location path inside a rectangle component to the object it points at. The first
 * frame picks either one of the three part tabs or the component comment. For a tab, handling
 * passes to that part's location manager along with the rest of the context. Address replacement
 * relies on this to turn a search result's location back into a writable address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle
{
	public class RectangleLocationManager : LocationManager, ILocationChecker
	{
		#region Fields

		private readonly IRectangleModel _model;

		#endregion

		#region Constructors

		public RectangleLocationManager([NotNull] IRectangleModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Consumes exactly one frame from the context and leaves deeper frames to the child
		/// manager. A null getData only tests whether the path resolves.
		/// </summary>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
			{
				throw new ArgumentNullException("locatingContext");
			}

			var frame = locatingContext.Dequeue();
			var tabItemFrame = frame as TabItemLocationFrame;
			if (tabItemFrame != null)
			{
				if (tabItemFrame == RectangleLocationTable.DynamicGraph)
				{
					return new DynamicGraphLocationManager(this._model.DynamicGraph).TryGetData<object>(locatingContext, getData);
				}
				if (tabItemFrame == RectangleLocationTable.Lamp)
				{
					return new LampForClosedLocationManager(this._model.Lamp).TryGetData<object>(locatingContext, getData);
				}
				if (tabItemFrame == RectangleLocationTable.DisplayInfo)
				{
					return new DisplaySettingLocationManager(this._model.DisplaySetting).TryGetData<object>(locatingContext, getData);
				}
			}
			var identify = frame as IdentityLocationFrame;
			// The comment is a leaf: getData receives the model's Comment, and the path counts as
			// found.
			if (identify == ComponentBaseModel.LocationTable.Comment)
			{
				if (getData != null)
				{
					getData(this._model.Comment);
				}
				return true;
			}
			// A frame that is neither a matching tab nor the comment frame raises an exception
			// instead of returning false.
			throw new NotRecognizedLocationFrameException(frame);
		}
		#endregion

		#region Implementation of ILocationChecker

		/// <summary>
		/// Validity is decided by the inherited IsLoactionValid check.
		/// </summary>
		public bool CanLocate(LocatingContext locatingContext)
		{
			return this.IsLoactionValid(locatingContext);
		}
		#endregion
	}
}
