/*
 * Represents a whole pipeline component as a composite of five settings parts: display settings,
 * flow block, pipe, graph property and dynamic graph. Load builds each part from the matching
 * child of a PipelineInfoDto, and Save writes them back; both finish with the base component data.
 * The explicit IPipelineModel members expose the same parts through interfaces, and that is how
 * the checker, address provider and location manager reach them. The DTO's Version field drives an
 * upgrade step: older data gets a default dynamic graph on load, and every save stamps version 1.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart
{
  [Serializable]
  public class PipelineModel : ComponentBaseModel, IPipelineModel
  {
    #region Model Properties


    public override GraphicType GraphicType
    {
      get { return GraphicTypes.Pipeline; }
    }

    public override IGraphicPosition Position
    {
      // The position is read from the display settings, so DisplaySettings must be set before this
      // is read, or a NullReferenceException is thrown.
      get { return DisplaySettings.Position; }
    }

    public FlowBlockNormalModel FlowBlockSettings { get; set; }

    public PipelineNormalModel PipelineSettings { get; set; }

    public GraphPropertyModel GraphicsesProperty { get; set; }

    public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

    [NotNull]
    public DynamicGraphModel DynamicGraphInfo { get; set; }

    #endregion

    #region Interface Impl

    /// <summary>
    /// These explicit implementations return the same objects as the public properties, typed as
    /// interfaces.
    /// </summary>
    IPipelineNormalModel IPipelineModel.PipelineSettings
    {
      get { return PipelineSettings; }
    }

    IFlowBlockNormalModel IPipelineModel.FlowBlockSettings
    {
      get { return FlowBlockSettings; }
    }

    IGraphPropertyModel IPipelineModel.GraphicsesProperty
    {
      get { return GraphicsesProperty; }
    }

    IDynamicGraphModel IPipelineModel.DynamicGraphInfo
    {
      get { return DynamicGraphInfo; }
    }

    IDisplaySettingsWithConditionModel IPipelineModel.DisplaySettings
    {
      get { return DisplaySettings; }
    }

    #endregion

    #region Save , Load



    [NotNull]
    public static PipelineModel Load([NotNull] PipelineInfoDto pipelineInfoDto)
    {
      if (pipelineInfoDto == null)
        throw new ArgumentNullException("pipelineInfoDto");
      
      var model = new PipelineModel();
      model.LoadCore(pipelineInfoDto);
      return model;
    }

    private void LoadCore([NotNull] PipelineInfoDto pipelineInfoDto)
    {
      //为了给老工程增加流动块类组件的动态图处理加上默认值
      if (pipelineInfoDto.Version < 1)
      {
        // This replaces any dynamic graph data in the incoming DTO and changes the caller's DTO as
        // well as the model. Example: a version 0 file loads with this default; once it is saved,
        // Version is 1, so the next load keeps the saved dynamic graph.
        pipelineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
        {
          ControlAddress = AddressInfoDto.GetWordAddress(),
          ComponentType = ComponentTypeDto.Pipeline
        };
      }
      // Missing parts stay null, and Save skips any part that is null.
      if (pipelineInfoDto.DisplaySettings != null)
        DisplaySettings = DisplaySettingsWithConditionModel.Load(pipelineInfoDto.DisplaySettings, false);
      if (pipelineInfoDto.FlowBlockSettings != null)
        FlowBlockSettings = FlowBlockNormalModel.Load(pipelineInfoDto.FlowBlockSettings);
      if (pipelineInfoDto.PipelineSettings != null)
        PipelineSettings = PipelineNormalModel.Load(pipelineInfoDto.PipelineSettings);
      if (pipelineInfoDto.GraphicsesProperty != null)
        GraphicsesProperty = GraphPropertyModel.Load(pipelineInfoDto.GraphicsesProperty);
      if (pipelineInfoDto.DynamicGraphInfo != null)
        DynamicGraphInfo = DynamicGraphModel.Load(pipelineInfoDto.DynamicGraphInfo);

      // Base component data is loaded only after every part has been set.
      base.LoadCore(pipelineInfoDto);
    }

    public PipelineInfoDto Save([NotNull] PipelineInfoDto pipelineInfoDto)
    {
      if (pipelineInfoDto == null)
        throw new ArgumentNullException("pipelineInfoDto");

      // Each part follows the same pattern: an existing child DTO is updated in place and a
      // missing one is created first. A null part leaves whatever the DTO already holds for it.
      if (DisplaySettings != null)
      {
        if (pipelineInfoDto.DisplaySettings == null)
          pipelineInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
        DisplaySettings.Save(pipelineInfoDto.DisplaySettings);
      }

      if (FlowBlockSettings != null)
      {
        if (pipelineInfoDto.FlowBlockSettings == null)
          pipelineInfoDto.FlowBlockSettings = new FlowBlockNormalInfoDto();
        FlowBlockSettings.Save(pipelineInfoDto.FlowBlockSettings);
      }

      if (PipelineSettings != null)
      {
        if (pipelineInfoDto.PipelineSettings == null)
          pipelineInfoDto.PipelineSettings = new PipelineNormalInfoDto();
        PipelineSettings.Save(pipelineInfoDto.PipelineSettings);
      }

      if (GraphicsesProperty != null)
      {
        if (pipelineInfoDto.GraphicsesProperty == null)
          pipelineInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
        GraphicsesProperty.Save(pipelineInfoDto.GraphicsesProperty);
      }

      if (DynamicGraphInfo != null)
      {
        if (pipelineInfoDto.DynamicGraphInfo == null)
          pipelineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
        DynamicGraphInfo.Save(pipelineInfoDto.DynamicGraphInfo);
      }

      // Stamping version 1 here is what stops LoadCore from overwriting the dynamic graph on the
      // next load.
      pipelineInfoDto.Version = 1;
      base.Save(pipelineInfoDto);
      // The DTO passed in is returned after the base class has added its own data.
      return pipelineInfoDto;
    }
    #endregion
  }
}
