/*
 * Serializes a record made of one key node, a 32-bit tag and two pairs of nodes held in Origin and
 * Extent, and appends them after whatever GraphicLayoutInfo.Serialize writes. Node values go
 * through a ChildWriter built on the same BinaryWriter, while the tag goes straight to the writer,
 * so both paths land on one stream in statement order. The static helpers each wrap a single call
 * that Serialize routes through. The static constructor runs InitializeStatics once, before the
 * type is first used.
 */
using System.IO;

namespace PairSerialization
{
class PairRecord : GraphicLayoutInfo
{
  public object Key;

  public uint Tag;

  public object Origin;

  public object Extent;

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public   override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)  {
    base.Serialize(writer, context);
    ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
    childWriter.uDTG5QUk9e((ChildNode)Key, context);
    WriteUInt(writer, Tag);
    // Origin must be an object[] with at least two ChildNode elements. Any other type throws
    // InvalidCastException, and a shorter array throws IndexOutOfRangeException. Extent below
    // follows the same rule.
    childWriter.uDTG5QUk9e((ChildNode)((object[])Origin)[0], context);
    childWriter.uDTG5QUk9e((ChildNode)((object[])Origin)[1], context);
    childWriter.uDTG5QUk9e((ChildNode)((object[])Extent)[0], context);
    childWriter.uDTG5QUk9e((ChildNode)((object[])Extent)[1], context);
    FinishWrite(childWriter);
  }
  
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static PairRecord()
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
