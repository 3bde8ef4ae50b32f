/*
 * Converts a data transmission detail between its DTO and a model that holds a timer trigger/break
 * part and a single data transmission item. Load checks the DTO, creates an empty model and loads
 * each part only when the DTO carries it. Save writes the parts back into a DTO the caller
 * supplies.
 */
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Components.Parts.DataTransmissionPart;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  [Serializable]
  public class DataTransmissionDetailModel : ModelBaseModel
  {
    public TimerTriggerAndBreakModel TimerTriggerAndBreakInfo { get; set; }

    public DataTransmissionItemModel DataTransmissionItemInfo { get; set; }

    [Torvoto.Annotations.NotNull]
		public static DataTransmissionDetailModel Load(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto)
    {
			if(dataTransmissionDetailInfoDto==null)
        throw new ArgumentNullException("dataTransmissionDetailInfoDto");
			var d = new DataTransmissionDetailModel();
			d.LoadCore(dataTransmissionDetailInfoDto);
			return d;
		}
    private void LoadCore(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto)
    {
      // A part missing from the DTO stays null here, so a later Save skips it and leaves that DTO
      // field as it is.
      if(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo!=null)
			  TimerTriggerAndBreakInfo=TimerTriggerAndBreakModel.Load(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo);
      if(dataTransmissionDetailInfoDto.DataTransmissionItemInfo!=null)
			  DataTransmissionItemInfo=DataTransmissionItemModel.Load(dataTransmissionDetailInfoDto.DataTransmissionItemInfo);
    }
    
    public void Save(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto)
    {
      if(dataTransmissionDetailInfoDto==null)
        throw new ArgumentNullException("dataTransmissionDetailInfoDto");
      if(TimerTriggerAndBreakInfo!=null)
      {
        // A child DTO is created only when missing, so an existing child DTO is reused and updated
        // in place.
        if(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo==null)
          dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo=new FenviDor.Components.Parts.TimerPart.TimerTriggerAndBreakInfoDto();
				TimerTriggerAndBreakInfo.Save(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo);
      }
      if(DataTransmissionItemInfo!=null)
      {
        if(dataTransmissionDetailInfoDto.DataTransmissionItemInfo==null)
          dataTransmissionDetailInfoDto.DataTransmissionItemInfo=new DataTransmissionItemInfoDto();
				DataTransmissionItemInfo.Save(dataTransmissionDetailInfoDto.DataTransmissionItemInfo);
      }
    }
  }
}
