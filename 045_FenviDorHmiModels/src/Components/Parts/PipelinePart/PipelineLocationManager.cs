/*
 * Follows a location path into a pipeline component. It takes the next frame off the context and
 * hands the rest of the path to the location manager for the matching settings area. The checker
 * and the address provider build these paths from PipelineLocationTable frames, so each frame they
 * append needs a branch here. CanLocate reports whether a context is a valid location for this
 * manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart
{
  public class PipelineLocationManager : LocationManager , ILocationChecker
  {
    [NotNull]
    private readonly IPipelineModel _model;
    public PipelineLocationManager([NotNull] IPipelineModel model)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      _model = model;
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      if (locatingContext == null)
        throw new ArgumentNullException("locatingContext");
      // Dequeue consumes the frame, so the sub-manager starts at the next one. A frame that is not
      // a TabItemLocationFrame becomes null through the as cast, matches no branch and ends in the
      // exception.
      var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;

      if (locationFrame == PipelineLocationTable.FlowBlockSettings)
        return
          new FlowBlockNormalLocationManager(_model.FlowBlockSettings, _model.PipelineSettings, _model.DisplaySettings).TryGetData(locatingContext, getData);

      if (locationFrame == PipelineLocationTable.GraphicsesProperty)
        return new GraphPropertyLocationManager(_model.GraphicsesProperty).TryGetData(locatingContext, getData);

      if (locationFrame == PipelineLocationTable.DynamicGraphInfo)
        return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);

      if (locationFrame == PipelineLocationTable.DisplaySettings)
        return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);

      throw new NotRecognizedLocationFrameException(locationFrame);
    }

    public bool CanLocate(LocatingContext locatingContext)
    {
      return IsLoactionValid(locatingContext);
    }
  }
}
