/*
 * Resolves a location path inside one data transmission item. It takes the next tab item frame
 * from the context and hands the rest of the path to the location manager of the matching part:
 * notice, transmission set or trigger/break. It returns that manager's result, and it throws
 * NotRecognizedLocationFrameException for any other frame.
 */
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  public class DataTransmissionItemLocationManager : LocationManager
  {
		private readonly IDataTransmissionItemModel _model;
		public DataTransmissionItemLocationManager([Torvoto.Annotations.NotNull] IDataTransmissionItemModel model)
		{
			if(model==null)
				throw new ArgumentNullException("model");
			_model=model;
		}
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData=null)
		{
			// Dequeue removes the frame, so the child manager works only on the frames that follow
			// it.
			var tabItemLocationFrame=locatingContext.Dequeue<TabItemLocationFrame>();
			// Frames are matched against the shared static instances in
			// DataTransmissionListLocationTable, which is why checkers and search code must build
			// locations from those same fields.
			if(tabItemLocationFrame==DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionNoticeInfo)
			{
				return new DataTransmissionNoticeLocationManager(_model.DataTransmissionNoticeInfo).TryGetData(locatingContext, getData);
			}
			if(tabItemLocationFrame==DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionSetInfo)
			{
				return new DataTransmissionSetLocationManager(_model.DataTransmissionSetInfo).TryGetData(locatingContext, getData);
			}
			if(tabItemLocationFrame==DataTransmissionListLocationTable.DataTransmissionLocation.TriggerAndBreakInfo)
			{
				return new TimerTriggerAndBreakLocationManager(_model.TriggerAndBreakInfo).TryGetData(locatingContext, getData);
			}
			throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
		}
	}
}
