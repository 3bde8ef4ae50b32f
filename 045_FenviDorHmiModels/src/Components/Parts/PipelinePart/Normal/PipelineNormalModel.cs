/*
 * Holds a pipeline's pipe drawing settings (width, thickness, border color, direction and fill)
 * and copies them between the model and a PipelineNormalInfoDto. Load creates a fresh model and
 * fills it through LoadCore. Save writes the current values into a DTO the caller supplies, so
 * PipelineModel can pass in its existing child DTO.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart.Normal
{
  [Serializable]
  public class PipelineNormalModel : ModelBaseModel, IPipelineNormalModel
  {

    #region Pipeline

    public int PipeWidth { get; set; }

    public int PipeTickness { get; set; }

    public string PipeBorderColor { get; set; }

    public PipelineDirectionType PipeDirection { get; set; }

    public GraphicsFillModel Fill { get; set; }
    #endregion


    #region Save & Load

    [NotNull]
    public static PipelineNormalModel Load([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
    {
      if (pipelineNormalInfoDto == null)
        throw new ArgumentNullException("pipelineNormalInfoDto");

      var model = new PipelineNormalModel();
      // LoadCore is private, so the null check in Load is the only guard before the DTO's fields
      // are read.
      model.LoadCore(pipelineNormalInfoDto);
      return model;
    }

    private void LoadCore([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
    {
      PipeWidth = pipelineNormalInfoDto.PipeWidth;
      PipeTickness = pipelineNormalInfoDto.PipeTickness;
      PipeBorderColor = pipelineNormalInfoDto.PipeBorderColor;
      // The DTO direction is mapped to the model enum with FromDto, and Save maps it back with
      // ToDto.
      PipeDirection = pipelineNormalInfoDto.PipeDirection.FromDto();

      Fill = GraphicsFillModel.Load(pipelineNormalInfoDto.Fill);

    }

    public void Save([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
    {
      if (pipelineNormalInfoDto == null)
        throw new ArgumentNullException("pipelineNormalInfoDto");

      // An existing Fill DTO is updated in place; a new one is attached only when the DTO has
      // none.
      if (pipelineNormalInfoDto.Fill == null)
        pipelineNormalInfoDto.Fill = new GraphicsFillDto();
      Fill.Save(pipelineNormalInfoDto.Fill);

      pipelineNormalInfoDto.PipeWidth = PipeWidth;
      pipelineNormalInfoDto.PipeTickness = PipeTickness;
      pipelineNormalInfoDto.PipeBorderColor = PipeBorderColor;
      pipelineNormalInfoDto.PipeDirection = PipeDirection.ToDto();

    }
    #endregion
  }
}
