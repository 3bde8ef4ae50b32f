/*
 * Holds the visibility settings of a communication part and copies them between this serializable
 * model and CommunicationSettingInfoDto. Load builds a model from a DTO, and Save writes it back
 * into a DTO the caller supplies. GraphicsVisibilityModel handles the nested visibility data in
 * both directions.
 */
namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSetting
{
  using System;
  using Torvoto.Annotations;
  using FenviDor.Components;
  using FenviDor.Components.Graphicses;
  using FenviDor.Components.Parts;
  using FenviDor.Hmi.Components.Graphicses;
  using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
  using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
  using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;

  [Serializable]
  public class CommunicationSettingModel : ModelBaseModel, ICommunicationSettingModel, IVisiblitySettingModel
  {
    public VisibilityType VisibilityType { get; set; }

    public GraphicsVisibilityModel VisibilityInfo { get; set; }

    /// <summary>
    /// Throws ArgumentNullException on a null DTO and otherwise never returns null.
    /// </summary>
    [NotNull]
    public static CommunicationSettingModel Load(CommunicationSettingInfoDto communicationSettingInfoDto)
    {
      if (communicationSettingInfoDto == null)
      {
        throw new ArgumentNullException("communicationSettingInfoDto");
      }

      var model = new CommunicationSettingModel();
      model.LoadCore(communicationSettingInfoDto);
      return model;
    }

    private void LoadCore(CommunicationSettingInfoDto communicationSettingInfoDto)
    {
      this.VisibilityType = communicationSettingInfoDto.VisibilityType.FromDto();

      // A DTO without VisibilityInfo leaves the model's VisibilityInfo null.
      if (communicationSettingInfoDto.VisibilityInfo != null)
      {
        VisibilityInfo = GraphicsVisibilityModel.Load(communicationSettingInfoDto.VisibilityInfo);
      }
    }

    public void Save(CommunicationSettingInfoDto communicationSettingInfoDto)
    {
      if (communicationSettingInfoDto == null)
      {
        throw new ArgumentNullException("communicationSettingInfoDto");
      }

      communicationSettingInfoDto.VisibilityType = this.VisibilityType.ToDto();

      // A null VisibilityInfo leaves the DTO's existing VisibilityInfo as it was rather than
      // clearing it. A missing DTO part is created first so that the nested Save has a target.
      if (VisibilityInfo != null)
      {
        if (communicationSettingInfoDto.VisibilityInfo == null)
        {
          communicationSettingInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
        }

        VisibilityInfo.Save(communicationSettingInfoDto.VisibilityInfo);
      }
    }

    /// <summary>
    /// Exposes the concrete visibility model through the interface type that IVisiblitySettingModel
    /// expects.
    /// </summary>
    IGraphicsVisibilityModel IVisiblitySettingModel.VisibilityInfo
    {
      get { return VisibilityInfo; }
    }
  }
}
