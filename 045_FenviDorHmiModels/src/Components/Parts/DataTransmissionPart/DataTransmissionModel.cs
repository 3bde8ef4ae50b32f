/*
 * Top-level model of the data transmission component. It reports its graphic type, takes its
 * position from its display settings and holds the list of transmission items. Load fills the
 * display settings and the list when the DTO has them, then runs the base component LoadCore. Save
 * writes both parts the same way, runs the base Save and returns the DTO it was given.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DataTransmissionPart;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  [Serializable]
  public class DataTransmissionModel : ComponentBaseModel
  {
    public override GraphicType GraphicType { get { return GraphicTypes.DataTransmission; } }
    /// <summary>
    /// Position reads DisplaySettings directly, so DisplaySettings must be set before Position is
    /// read. Load sets it only when the DTO carries display settings.
    /// </summary>
    public override IGraphicPosition Position { get { return DisplaySettings.Position; } }

    public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

    public DataTransmissionListModel DataTransmissionListInfo { get; set; }

    [Torvoto.Annotations.NotNull]
		public static DataTransmissionModel Load(DataTransmissionInfoDto dataTransmissionInfoDto)
    {
			if(dataTransmissionInfoDto==null)
        throw new ArgumentNullException("dataTransmissionInfoDto");
			var d = new DataTransmissionModel();
			d.LoadCore(dataTransmissionInfoDto);
			return d;
		}
    private void LoadCore(DataTransmissionInfoDto dataTransmissionInfoDto)
    {
      if(dataTransmissionInfoDto.DisplaySettings!=null)
			  DisplaySettings=DisplaySettingsWithConditionModel.Load(dataTransmissionInfoDto.DisplaySettings, false);
      if(dataTransmissionInfoDto.DataTransmissionListInfo!=null)
			  DataTransmissionListInfo=DataTransmissionListModel.Load(dataTransmissionInfoDto.DataTransmissionListInfo);
			// The base LoadCore runs after this class's own parts are loaded.
			base.LoadCore(dataTransmissionInfoDto);
    }
    
    public DataTransmissionInfoDto Save(DataTransmissionInfoDto dataTransmissionInfoDto)
    {
      if(dataTransmissionInfoDto==null)
        throw new ArgumentNullException("dataTransmissionInfoDto");
      if(DisplaySettings!=null)
      {
        if(dataTransmissionInfoDto.DisplaySettings==null)
          dataTransmissionInfoDto.DisplaySettings=new DisplaySettingsWithConditionInfoDto();
				DisplaySettings.Save(dataTransmissionInfoDto.DisplaySettings);
      }
      if(DataTransmissionListInfo!=null)
      {
        if(dataTransmissionInfoDto.DataTransmissionListInfo==null)
          dataTransmissionInfoDto.DataTransmissionListInfo=new DataTransmissionListInfoDto();
				DataTransmissionListInfo.Save(dataTransmissionInfoDto.DataTransmissionListInfo);
      }
			// The base Save runs last, after the display settings and list have been written into
			// the DTO.
			base.Save(dataTransmissionInfoDto);
			// Returning the DTO that was passed in lets callers chain the call.
			return dataTransmissionInfoDto;
    }
  }
}
