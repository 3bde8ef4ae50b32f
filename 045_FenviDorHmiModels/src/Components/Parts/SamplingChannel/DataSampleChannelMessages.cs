/*
 * Two message types: one carries an auto-save flag, the other a data sample Guid.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
  using System;

  public class DataSampleChannelChangedSaveMessage
  {
    public bool IsAutoSave { get; set; }
  }

  public class DataSampleChannelCollectionChangedMessage
  {
    public Guid DataSampleId { get; set; }
  }
}
