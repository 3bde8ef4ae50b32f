 /*
  * Serializes a record after the GraphicLayoutInfo base output: a header node, two 32-bit values,
  * three values through NodeWriteHelper and four more nodes through a ChildWriter. The ChildWriter
  * is created once per call on the caller's BinaryWriter, so node writes and plain writes land on
  * one stream in statement order. FinishWrite is called only after the last node. The static
  * constructor runs InitializeStatics once, before the type is first used.
  */
 using System;
using System.IO;

namespace SnapshotSerialization
{
class ProfileRecord : GraphicLayoutInfo
{
  public object Header;

  public uint Version;

  public uint Checksum;

  public object Metadata;

  public object Attributes;

  public object Options;

  public object Nodes;

  public object Edges;

  public object Groups;

  public object Tags;

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public   override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)  {
    base.Serialize(writer, context);
    ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
    childWriter.uDTG5QUk9e((ChildNode)Header, context);
    // Version and Checksum are written as they stand, four bytes each. Checksum is not computed
    // here, so whatever value the field holds goes to the stream.
    WriteUInt(writer, Version);
    WriteUInt(writer, Checksum);
    // WriteObject forwards to NodeWriteHelper.D02GJkfZgq with the writer and context, so these
    // three fields skip the ChildNode cast used for the node fields.
    WriteObject(writer, Metadata, context);
    WriteObject(writer, Attributes, context);
    WriteObject(writer, Options, context);
    // Nodes, Edges, Groups and Tags must each be null or a ChildNode. Any other type throws
    // InvalidCastException after the earlier fields are already on the stream.
    childWriter.uDTG5QUk9e((ChildNode)Nodes, context);
    childWriter.uDTG5QUk9e((ChildNode)Edges, context);
    childWriter.uDTG5QUk9e((ChildNode)Groups, context);
    childWriter.uDTG5QUk9e((ChildNode)Tags, context);
    FinishWrite(childWriter);
  }
  
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static ProfileRecord()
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
