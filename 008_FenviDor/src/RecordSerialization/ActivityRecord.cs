/*
 * Serializes a record after the GraphicLayoutInfo base output. It writes a 32-bit revision, then
 * two values through NodeWriteHelper, then eight node references through a ChildWriter, and
 * finally calls FinishWrite. Plain values and nodes take separate routes but reach the same
 * BinaryWriter, so the fixed statement order in Serialize is the stream layout. The static
 * constructor runs InitializeStatics once before first use, and IsReady and IsPending are
 * constants that return true and false.
 */
using System.IO;

namespace RecordSerialization
{
class ActivityRecord : GraphicLayoutInfo
{
  public uint Revision;

  public object Title;

  public object Description;

  public object Owner;

  public object Parent;

  public object Member;

  public object Target;

  public object Source;

  public object Destination;

  public object Filter;

  public object Mode;

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public   override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)  {
    base.Serialize(writer, context);
    ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
    // BinaryWriter.Write(uint) puts four little-endian bytes on the stream, so a Revision of 7
    // becomes 07 00 00 00.
    WriteUInt(writer, Revision);
    // Title and Description go through NodeWriteHelper.D02GJkfZgq with the same context rather
    // than through the ChildWriter, so no ChildNode cast is applied to them.
    WriteObject(writer, Title, context);
    WriteObject(writer, Description, context);
    // Each of these eight fields is cast to ChildNode. A null passes the cast, but a value of
    // another type throws InvalidCastException and stops serialization midway, with the earlier
    // bytes already written.
    childWriter.uDTG5QUk9e((ChildNode)Owner, context);
    childWriter.uDTG5QUk9e((ChildNode)Parent, context);
    childWriter.uDTG5QUk9e((ChildNode)Member, context);
    childWriter.uDTG5QUk9e((ChildNode)Target, context);
    childWriter.uDTG5QUk9e((ChildNode)Source, context);
    childWriter.uDTG5QUk9e((ChildNode)Destination, context);
    childWriter.uDTG5QUk9e((ChildNode)Filter, context);
    childWriter.uDTG5QUk9e((ChildNode)Mode, context);
    FinishWrite(childWriter);
  }
  
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static ActivityRecord()
  {
    InitializeStatics();
  }
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void EnsureLoaded()
  {
    StartupSupport.BuildInitializer.ORnjasxz2xY8A();
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static bool IsReady()
  {
    return true;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static bool IsPending()
  {
    return false;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void WriteUInt(object writer, uint value)
  {
    ((System.IO.BinaryWriter)writer).Write(value);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void WriteObject(object writer, object value, object context)
  {
    NodeWriteHelper.D02GJkfZgq(writer, value, context);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void FinishWrite(object childWriter)
  {
    ((ChildWriter)childWriter).pRlGMMOkLG();
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void InitializeStatics()
  {
    Bootstrap.Bootstrapper.kLjw4iIsCLsZtxc4lksN0j();
  }
}
}
