/*
 * Holds the identity frames that name each address slot of a transmission set. The address
 * provider appends them when building search locations, and the location manager matches dequeued
 * frames against these same instances.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet
{
  public class DataTransmissionSetLocationTable
  {
    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame SourceBitAddress=new IdentityLocationFrame("SourceBitAddress");

    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame SourceWordAddress=new IdentityLocationFrame("SourceWordAddress");

    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame TargetBitAddress=new IdentityLocationFrame("TargetBitAddress");

    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame TargetWordAddress=new IdentityLocationFrame("TargetWordAddress");

    /// <summary>
    /// This frame resolves only while RegisterNumberType is Variable, and the word and bit frames
    /// only under the matching DataType.
    /// </summary>
    [Torvoto.Annotations.NotNull]
		public static IdentityLocationFrame NumberVariableAddress=new IdentityLocationFrame("NumberVariableAddress");
  }
}
