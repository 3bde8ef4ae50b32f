/*
 * Converts a data transmission list between its DTO and a model by loading or saving each item in
 * order through DataTransmissionItemModel. Item order is kept both ways, so an index frame points
 * at the same entry in the model and in the DTO.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  [Serializable]
  public class DataTransmissionListModel : ModelBaseModel, IDataTransmissionListModel
  {
    public List<DataTransmissionItemModel> DataTransmission { get; set; }

    /// <summary>
    /// The List is handed out as an IEnumerable of the interface type through covariance. It is the
    /// same list, not a copy.
    /// </summary>
    IEnumerable<IDataTransmissionItemModel> IDataTransmissionListModel.DataTransmission { get { return DataTransmission; } }

    [Torvoto.Annotations.NotNull]
		public static DataTransmissionListModel Load(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
			if(dataTransmissionListInfoDto==null)
        throw new ArgumentNullException("dataTransmissionListInfoDto");
			var d = new DataTransmissionListModel();
			d.LoadCore(dataTransmissionListInfoDto);
			return d;
		}
    private void LoadCore(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
      // A null DTO list leaves DataTransmission null. A null element inside the list makes
      // DataTransmissionItemModel.Load throw ArgumentNullException.
      if(dataTransmissionListInfoDto.DataTransmission!=null)
			  DataTransmission=dataTransmissionListInfoDto.DataTransmission.Select(DataTransmissionItemModel.Load).ToList();
    }
    
    public void Save(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
      if(dataTransmissionListInfoDto==null)
        throw new ArgumentNullException("dataTransmissionListInfoDto");
      if(DataTransmission!=null)
			{
				// Unlike the other Save methods, this one replaces the whole DTO list with fresh
				// item DTOs instead of updating existing ones in place.
				dataTransmissionListInfoDto.DataTransmission=DataTransmission.Select(
					t=>
					{
					  var d=new DataTransmissionItemInfoDto();
				    t.Save(d);
					  return d;
					}
				).ToList();
			}
    }
  }
}
