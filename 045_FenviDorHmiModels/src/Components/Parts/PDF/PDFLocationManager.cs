/*
 * Resolves a location inside a PDF component. GetDataCore takes the next frame, matches it against
 * the three section frames in PDFLocationTable, and passes the remaining context to the
 * normal-info, display-settings or dynamic-graph location manager. CanLocate returns the base
 * class's validity check.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{

	public class PDFLocationManager : LocationManager, ILocationChecker
	{


		private readonly Hmi.Components.Parts.PDF.IPDFModel _model;

		public PDFLocationManager([Torvoto.Annotations.NotNull]Hmi.Components.Parts.PDF.IPDFModel model)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException(nameof(model));
			}
			_model = model;
		}

		protected override bool GetDataCore(LocatingContext locatingContext,Action<object> getData = null)
		{

			if (locatingContext == null)
			{
				throw new System.ArgumentNullException(nameof(locatingContext));
			}

			// The as-cast yields null for any other frame type, and a null or unmatched frame ends
			// in NotRecognizedLocationFrameException.
			TabItemLocationFrame frame = locatingContext.Dequeue() as TabItemLocationFrame;

			if (frame != null)
			{
				// The table builds a new frame on each read, so a match depends on the frame
				// type's == comparison rather than on sharing one instance.
				if (frame == PDFLocationTable.NormalInfo)
				{
					return new PDFNormalInfoLocationManager(_model.NormalInfo).TryGetData(locatingContext,getData);
				}
				if (frame == PDFLocationTable.DisplaySetting)
				{
					return new DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext,getData);
				}
				if(frame == PDFLocationTable.DynamicGraphInfo)
				{
					return new Graphicses.DynamicGraph.DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
				}
			}


			throw new NotRecognizedLocationFrameException(frame);
		}

		public bool CanLocate(LocatingContext locatingContext)
		{
			return IsLoactionValid(locatingContext);
		}
	}
}
