/*
 * Maps a display settings DTO to a serializable model and back, carrying only its Position. Load
 * checks the DTO for null and fills a new model through LoadCore, which converts the DTO position
 * with GraphicsPositionModel.Load. Save writes the model position into an existing DTO, first
 * creating the DTO's position object when it has none.
 */
using System;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts;

namespace FenviDor.Hmi.Models.Components.Parts
{
  [Serializable]
  public class DisplaySettingsPropertyModel : ModelBaseModel
  {
    public GraphicsPositionModel Position { get; set; }

    #region companion methods

    public static DisplaySettingsPropertyModel Load(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
    {
      if (displaySettingsPropertyInfoDto == null)
      {
        throw new System.ArgumentNullException("displaySettingsPropertyInfoDto");
      }

      var model = new DisplaySettingsPropertyModel();
      model.LoadCore(displaySettingsPropertyInfoDto);

      return model;
    }

    private void LoadCore(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
    {
      // Position stays null when the DTO has none, and no position object is created here.
      if (displaySettingsPropertyInfoDto.Position != null)
      {
        this.Position = GraphicsPositionModel.Load(displaySettingsPropertyInfoDto.Position);
      }
    }

    /// <summary>Save the DisplaySettingsPropertyModel.</summary>
    public void Save(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
    {
      if (displaySettingsPropertyInfoDto == null)
      {
        throw new System.ArgumentNullException("displaySettingsPropertyInfoDto");
      }

      // With no Position, Save writes nothing, so any position already in the DTO is left as it
      // was.
      if (this.Position != null)
      {
        if (displaySettingsPropertyInfoDto.Position == null)
        {
          displaySettingsPropertyInfoDto.Position = new FenviDor.GraphicsDesign.GraphicsPositionDto();
        }
        this.Position.Save(displaySettingsPropertyInfoDto.Position);
      }
    }

    #endregion
  }
}
