/*
 * Turns a location path into a polyline component's data by taking one frame off the locating
 * context and then handing the rest of the path to the manager of the matching part. A tab frame
 * for the dynamic graph, lamp or display setting selects that part's manager. The shared comment
 * frame is resolved here. CanLocate checks a path and GetDataCore fetches data, and both follow
 * the same routing.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using FenviDor.Hmi.Components.Graphicses.PolyLine;
	using Components.Graphicses.DisplaySetting;
	using Components.Graphicses.DynamicGraph;
	using Components.Graphicses.Lamp;
	using Locating;
	using FenviDor.Locating;
	using Torvoto.Annotations;
	using System;

	public class PolyLineLocationManager : LocationManager, ILocationChecker {
		readonly IPolyLineModel _model;
		
		public PolyLineLocationManager([NotNull]IPolyLineModel model) {
			if (model == null) throw new ArgumentNullException(nameof(model));
			_model = model;
		}

		public bool CanLocate(Hmi.Locating.LocatingContext locatingContext) {
			if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

			// Dequeue consumes this frame, so the sub-manager called below sees only the frames
			// that remain in the path.
			var frame = locatingContext.Dequeue();
			var tabItemLocationFrame = frame as TabItemLocationFrame;
			if (tabItemLocationFrame != null) {
				// Each table property builds a new frame, so a match here depends on
				// TabItemLocationFrame's own == comparison.
				if (tabItemLocationFrame == PolyLineLocationTable.DynamicGraph) {
					return new DynamicGraphLocationManager(this._model.DynamicGraph).IsLoactionValid(locatingContext);
				}
				else if (tabItemLocationFrame == PolyLineLocationTable.Lamp) {
					return new LampForUnClosedGraphLocationManager(this._model.Lamp).IsLoactionValid(locatingContext);
				}
				else if (tabItemLocationFrame == PolyLineLocationTable.DisplayInfo)
				{
					return new DisplaySettingLocationManager(this._model.DisplaySetting).IsLoactionValid(locatingContext);
				}
			}
			// The comment frame comes from the base component's table and needs no further frames
			// to be valid.
			if (frame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment) {
			    return true;
			}
			// Any other frame throws; if the frame was not a tab frame, the value passed to the
			// exception is null.
			throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
		}

		/// <summary>
		/// The data goes out through getData instead of the return value. The return value says
		/// whether a location resolved, and a null getData only tests the path.
		/// </summary>
		protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null) {
			if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));
			var frame = locatingContext.Dequeue();
			var tabItemLocationFrame = frame as TabItemLocationFrame;
			if (tabItemLocationFrame != null) {
				if (tabItemLocationFrame == PolyLineLocationTable.DynamicGraph) {
					return new DynamicGraphLocationManager(this._model.DynamicGraph).TryGetData(locatingContext, getData);
				}
				else if (tabItemLocationFrame == PolyLineLocationTable.Lamp) {
					return new LampForUnClosedGraphLocationManager(this._model.Lamp).TryGetData(locatingContext, getData);
				}
				else if (tabItemLocationFrame == PolyLineLocationTable.DisplayInfo)
				{
					return new DisplaySettingLocationManager(this._model.DisplaySetting).TryGetData(locatingContext, getData);
				}
			}
			if (frame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment) {
				// The comment frame is the end of the path, so the model's Comment goes straight
				// to the callback.
				if (getData != null) getData(this._model.Comment);
			    return true;
			}
			throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
		}
	}
}
