/*
 * Copies a font setting DTO's FontInfo into a serializable model and back. Load checks the DTO for
 * null and fills a new model through LoadCore using FontModel.Load. Save creates a FontInfoDto in
 * the target when it is absent and lets FontModel.Save fill it.
 */
using System;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts
{
  [Serializable]
  public class FontSettingModel : ModelBaseModel
  {
    public FontModel FontInfo { get; set; }

    #region companion methods

    public static FontSettingModel Load(FontSettingInfoDto fontSettingInfoDto)
    {
      if (fontSettingInfoDto == null)
      {
        throw new System.ArgumentNullException("fontSettingInfoDto");
      }

      var model = new FontSettingModel();
      model.LoadCore(fontSettingInfoDto);

      return model;
    }

    private void LoadCore(FontSettingInfoDto fontSettingInfoDto)
    {
      // FontInfo stays null when the DTO has none.
      if (fontSettingInfoDto.FontInfo != null)
      {
        this.FontInfo = FontModel.Load(fontSettingInfoDto.FontInfo);
      }
    }

    /// <summary>Save the FontSettingModel.</summary>
    public void Save(FontSettingInfoDto fontSettingInfoDto)
    {
      if (fontSettingInfoDto == null)
      {
        throw new System.ArgumentNullException("fontSettingInfoDto");
      }

      // A null FontInfo writes nothing, leaving any FontInfo already on the DTO untouched.
      if (this.FontInfo != null)
      {
        if (fontSettingInfoDto.FontInfo == null)
        {
          fontSettingInfoDto.FontInfo = new FontInfoDto();
        }
        this.FontInfo.Save(fontSettingInfoDto.FontInfo);
      }
    }

    #endregion
  }
}
