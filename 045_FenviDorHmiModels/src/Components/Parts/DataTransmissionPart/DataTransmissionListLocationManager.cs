/*
 * Resolves the first steps of a location into a data transmission list. It expects the
 * DataTransmission identity frame followed by an index frame, then passes the rest of the path to
 * the item location manager for the entry at that index. Any other first frame throws
 * NotRecognizedLocationFrameException.
 */
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  public class DataTransmissionListLocationManager : LocationManager
  {
		private readonly IDataTransmissionListModel _model;
		public DataTransmissionListLocationManager([Torvoto.Annotations.NotNull] IDataTransmissionListModel model)
		{
			if(model==null)
				throw new ArgumentNullException("model");
			_model=model;
		}
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData=null)
		{
      if(locatingContext==null)
        throw new ArgumentNullException("locatingContext");
			var identityLocationFrame=locatingContext.Dequeue<IdentityLocationFrame>();
			if(identityLocationFrame==DataTransmissionListLocationTable.DataTransmission)
			{
				var indexLocationFrame=locatingContext.Dequeue<IndexLocationFrame>();
				// ToList turns the interface's IEnumerable into a list so the entry can be reached
				// by position.
				var dataTransmissionList=_model.DataTransmission.ToList();
				// Because && short-circuits, an index past the end returns false without creating
				// an item manager. For example, with 3 entries an index of 3 fails the 3>3 test
				// and gives false.
				return dataTransmissionList.Count>indexLocationFrame.Index&&new DataTransmissionItemLocationManager(dataTransmissionList[indexLocationFrame.Index]).TryGetData(locatingContext, getData);
			}
			throw new NotRecognizedLocationFrameException(identityLocationFrame);
		}
	}
}
