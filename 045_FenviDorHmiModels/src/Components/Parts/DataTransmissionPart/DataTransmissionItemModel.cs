/*
 * Holds one entry of a data transmission list and copies it to and from
 * DataTransmissionItemInfoDto. An entry has an index plus optional trigger/break, transmission set
 * and notice parts. Load always copies Index but loads each part only when the DTO has it. Save
 * mirrors this: it always writes Index, writes only the parts that are not null and creates a
 * missing child DTO before filling it. Checkers and location managers reach the parts through the
 * interface properties.
 */
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  [Serializable]
  public class DataTransmissionItemModel : ModelBaseModel, IDataTransmissionItemModel
  {
    public int Index { get; set; }

    public TimerTriggerAndBreakModel TriggerAndBreakInfo { get; set; }

    public DataTransmissionSetModel DataTransmissionSetInfo { get; set; }

    public DataTransmissionNoticeModel DataTransmissionNoticeInfo { get; set; }
    /// <summary>
    /// The explicit interface members return the same concrete part objects typed as interfaces, so
    /// callers using IDataTransmissionItemModel see null wherever a part was never loaded.
    /// </summary>
    ITimerTriggerAndBreakModel IDataTransmissionItemModel.TriggerAndBreakInfo { get { return TriggerAndBreakInfo; } }

    IDataTransmissionSetModel IDataTransmissionItemModel.DataTransmissionSetInfo { get { return DataTransmissionSetInfo; } }

    IDataTransmissionNoticeModel IDataTransmissionItemModel.DataTransmissionNoticeInfo { get { return DataTransmissionNoticeInfo; } }

    [Torvoto.Annotations.NotNull]
		public static DataTransmissionItemModel Load(DataTransmissionItemInfoDto dataTransmissionItemInfoDto)
    {
			if(dataTransmissionItemInfoDto==null)
        throw new ArgumentNullException("dataTransmissionItemInfoDto");
			var d = new DataTransmissionItemModel();
			d.LoadCore(dataTransmissionItemInfoDto);
			return d;
		}
    private void LoadCore(DataTransmissionItemInfoDto dataTransmissionItemInfoDto)
    {
      // Index is a plain value and is copied unconditionally, unlike the parts, which are guarded
      // by null checks.
      Index=dataTransmissionItemInfoDto.Index;
      if(dataTransmissionItemInfoDto.TriggerAndBreakInfo!=null)
			  TriggerAndBreakInfo=TimerTriggerAndBreakModel.Load(dataTransmissionItemInfoDto.TriggerAndBreakInfo);
      if(dataTransmissionItemInfoDto.DataTransmissionSetInfo!=null)
			  DataTransmissionSetInfo=DataTransmissionSetModel.Load(dataTransmissionItemInfoDto.DataTransmissionSetInfo);
      if(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo!=null)
			  DataTransmissionNoticeInfo=DataTransmissionNoticeModel.Load(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo);
    }
    
    /// <summary>
    /// Save fills a caller-supplied DTO instead of returning a new one. A part that is null in the
    /// model leaves the matching DTO child untouched rather than clearing it.
    /// </summary>
    public void Save(DataTransmissionItemInfoDto dataTransmissionItemInfoDto)
    {
      if(dataTransmissionItemInfoDto==null)
        throw new ArgumentNullException("dataTransmissionItemInfoDto");
			dataTransmissionItemInfoDto.Index=Index;
      // Each part follows the same three steps: skip it if it is null, create the DTO child if it
      // is absent, then let the part save itself into that child.
      if(TriggerAndBreakInfo!=null)
      {
        if(dataTransmissionItemInfoDto.TriggerAndBreakInfo==null)
          dataTransmissionItemInfoDto.TriggerAndBreakInfo=new FenviDor.Components.Parts.TimerPart.TimerTriggerAndBreakInfoDto();
				TriggerAndBreakInfo.Save(dataTransmissionItemInfoDto.TriggerAndBreakInfo);
      }
      if(DataTransmissionSetInfo!=null)
      {
        if(dataTransmissionItemInfoDto.DataTransmissionSetInfo==null)
          dataTransmissionItemInfoDto.DataTransmissionSetInfo=new DataTransmissionSetInfoDto();
				DataTransmissionSetInfo.Save(dataTransmissionItemInfoDto.DataTransmissionSetInfo);
      }
      if(DataTransmissionNoticeInfo!=null)
      {
        if(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo==null)
          dataTransmissionItemInfoDto.DataTransmissionNoticeInfo=new DataTransmissionNoticeInfoDto();
				DataTransmissionNoticeInfo.Save(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo);
      }
    }
  }
}
