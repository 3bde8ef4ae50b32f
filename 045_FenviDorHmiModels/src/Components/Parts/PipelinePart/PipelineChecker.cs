/*
 * Runs validation rules over a pipeline component by handing the rule context to one checker per
 * settings area: flow block, graph property, dynamic graph and display settings. Each checker gets
 * parentLocation extended by that area's PipelineLocationTable frame. Reported problems therefore
 * carry a path that PipelineLocationManager can route back.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart
{
  public class PipelineChecker : IChecker
  {
    [NotNull]
    private readonly IPipelineModel _model;

    public PipelineChecker([NotNull] IPipelineModel model)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      _model = model;
    }

    //检查标注时，一个组件的检查结果放在一个TabItem下，要增加TabItem就在这里增加代码
    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      // Both arguments are checked up front because every sub-checker below uses them.
      if (ruleContext == null)
        throw new ArgumentNullException("ruleContext");
      if (parentLocation == null)
        throw new ArgumentNullException("parentLocation");

      new FlowBlockNormalChecker(_model.FlowBlockSettings, _model.PipelineSettings, _model.DisplaySettings).Check(ruleContext,
        parentLocation.AppendNew(PipelineLocationTable.FlowBlockSettings));
      // Unlike the flow block checker, which takes three parts of the model, the other three
      // checkers see only their own part.
      new GraphPropertyChecker(_model.GraphicsesProperty).Check(ruleContext, parentLocation.AppendNew(PipelineLocationTable.GraphicsesProperty));
      new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(PipelineLocationTable.DynamicGraphInfo));
      new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(PipelineLocationTable.DisplaySettings));

    }
  }
}
