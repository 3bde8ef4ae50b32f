/*
 * Holds the static location frames shared by the list and item location managers and the item
 * checker: one identity frame for the list, three tab item frames for an item's parts, and a
 * factory for index frames. Managers compare dequeued frames with these instances, so both sides
 * must use the same fields.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
  public class DataTransmissionListLocationTable
  {
    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame DataTransmission=new IdentityLocationFrame("DataTransmission");

    public static class DataTransmissionLocation
    {
      [Torvoto.Annotations.NotNull]
		  public static TabItemLocationFrame DataTransmissionNoticeInfo=new TabItemLocationFrame("DataTransmissionNoticeInfo");

      [Torvoto.Annotations.NotNull]
		  public static TabItemLocationFrame DataTransmissionSetInfo=new TabItemLocationFrame("DataTransmissionSetInfo");

      [Torvoto.Annotations.NotNull]
		  public static TabItemLocationFrame TriggerAndBreakInfo=new TabItemLocationFrame("TriggerAndBreakInfo");
    }

    /// <summary>
    /// Returns a new frame on each call. DataTransmissionListLocationManager dequeues it right
    /// after the DataTransmission frame.
    /// </summary>
    [Torvoto.Annotations.NotNull]
		public static IndexLocationFrame GetIndexLocationFrame(int index)
		{
			return new IndexLocationFrame(index);
		}
  }
}
