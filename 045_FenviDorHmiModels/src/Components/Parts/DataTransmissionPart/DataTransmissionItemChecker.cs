/*
 * Checks the rules for one data transmission item by passing its notice part to
 * DataTransmissionNoticeChecker. The location is extended with the notice tab frame so that
 * reported issues point at the notice. Of the item's parts, this code checks only the notice.
 */
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  public class DataTransmissionItemChecker
  {
    private readonly IDataTransmissionItemModel _model;

    public DataTransmissionItemChecker([Torvoto.Annotations.NotNull] IDataTransmissionItemModel model)
    {
      if(model==null)
        throw new ArgumentNullException("model");
      _model = model;
    }

    public void Check([Torvoto.Annotations.NotNull] IRuleContext ruleContext, [Torvoto.Annotations.NotNull] Location parentLocation)
    {
      if(ruleContext==null)
        throw new ArgumentNullException("ruleContext");
      if(parentLocation==null)
        throw new ArgumentNullException("parentLocation");
      // The appended frame is the same static frame that DataTransmissionItemLocationManager
      // matches, so locations reported here can be resolved back to the notice.
      new DataTransmissionNoticeChecker(_model.DataTransmissionNoticeInfo).Check(ruleContext, parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionNoticeInfo));
    }
  }
}
