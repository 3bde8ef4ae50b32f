 /*
  * Serializes a record that mixes 32-bit values, values sent through NodeWriteHelper, two optional
  * uint arrays and six node references, all after the GraphicLayoutInfo base output. Serialize
  * creates a WriteContext holding this record and the BinaryWriter. This lets the array writers be
  * handed to the ChildWriter as Action delegates through RegisterCallback instead of being written
  * inline. When an array is null, a single int 0 is written in its place. Segments supplies two of
  * the nodes, and its setter is private to the class.
  */
 using System;
using System.IO;

namespace StreamingSerialization
{
partial class StreamingRecord : GraphicLayoutInfo
{
  public uint Magic;

  public object Name;

  public object Label;

  public object Summary;

  public object Detail;

  public uint Length;

  public uint Offset;

  public object Buffer;

  public object Samples;

  public object Caption;

  public object Hint;

  /// <summary>
  /// Backing field for Segments. Serialize reads elements 0 and 1, so it must hold at least two
  /// entries by then.
  /// </summary>
  private ActionResult[] segments;

  public ActionResult[] Segments
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
      return segments;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private set
    {
      segments = value;
    }
  }

  public object Note;

  public object Prefix;

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public   override void Serialize(System.IO.BinaryWriter writer, SegmentWriteContext context)  {
    // A fresh WriteContext per call keeps the record and the writer together for the WriteBuffer
    // and WriteSamples delegates. Its constructor also runs EnsureLoaded and GL2fDlxdn9BfSWAUvcO4.
    StreamingRecord.WriteContext writeContext = new StreamingRecord.WriteContext();
    writeContext.Owner = this;
    writeContext.writer = writer;
    base.Serialize(writeContext.writer, context);
    ChildWriter childWriter = new ChildWriter(writeContext.writer, EMvGFOxpwY());
    WriteUInt(writeContext.writer, Magic);
    WriteObject(writeContext.writer, Name, context);
    WriteObject(writeContext.writer, Label, context);
    WriteObject(writeContext.writer, Summary, context);
    WriteObject(writeContext.writer, Detail, context);
    WriteUInt(writeContext.writer, Length);
    WriteUInt(writeContext.writer, Offset);
    // A non-null Buffer is not written here; instead, WriteBuffer is handed to the ChildWriter
    // through HSMGtSTkSX. A null Buffer writes a four-byte 0 directly, so this slot always
    // produces output in one of the two ways.
    if (Buffer != null)
    {
      RegisterCallback(childWriter, new System.Action(writeContext.WriteBuffer));
    }
    else
    {
      // The 0 here is an int written through WriteInt rather than WriteUInt; both take four bytes
      // on the stream.
      WriteInt(writeContext.writer, 0);
    }
    if (Samples != null)
    {
      RegisterCallback(childWriter, new System.Action(writeContext.WriteSamples));
    }
    else
    {
      WriteInt(writeContext.writer, 0);
    }
    childWriter.uDTG5QUk9e((ChildNode)Caption, context);
    childWriter.uDTG5QUk9e((ChildNode)Hint, context);
    // Segments must be non-null with at least two elements. A null array throws
    // NullReferenceException, and a shorter one throws IndexOutOfRangeException. These elements
    // are passed as ActionResult, without the explicit ChildNode cast used for the other node
    // fields.
    childWriter.uDTG5QUk9e(Segments[0], context);
    childWriter.uDTG5QUk9e(Segments[1], context);
    childWriter.uDTG5QUk9e((ChildNode)Note, context);
    childWriter.uDTG5QUk9e((ChildNode)Prefix, context);
    FinishWrite(childWriter);
  }
  
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static StreamingRecord()
  {
    InitializeStatics();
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
  internal static void EnsureLoaded()
  {
    StartupSupport.BuildInitializer.ORnjasxz2xY8A();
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
  internal static void RegisterCallback(object childWriter, object callback)
  {
    ((ChildWriter)childWriter).HSMGtSTkSX((System.Action)callback);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void WriteInt(object writer, int value)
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

  /// <summary>
  /// Holds the record and the writer that WriteBuffer and WriteSamples need, since those run as
  /// parameterless Action delegates with no arguments of their own.
  /// </summary>
  private sealed class WriteContext
  {
    public StreamingRecord Owner;

    public System.IO.BinaryWriter writer;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public     WriteContext()  
    {
      EnsureLoaded();
      GL2fDlxdn9BfSWAUvcO4(this);
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal     void WriteBuffer()  
    {
      // Buffer must be a uint[]. Each element is written as four bytes with no count before it, so
      // {1, 2, 3} produces twelve bytes and an empty array produces none.
      uint[] values = (uint[])Owner.Buffer;
      for (int index = 0; index < values.Length; index++)
      {
        WriteUInt(writer, values[index]);
      }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal     void WriteSamples()  
    {
      // Same rule as WriteBuffer but over Samples: the field must hold a uint[], and an array of n
      // elements adds 4 × n bytes.
      uint[] values = (uint[])Owner.Samples;
      for (int index = 0; index < values.Length; index++)
      {
        WriteUInt(writer, values[index]);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static     WriteContext()  
    {
      // Runs once before WriteContext is first used. The nested InitializeStatics reaches the same
      // Bootstrapper call as the outer class.
      InitializeStatics();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static     void EnsureLoaded()  
    {
      StartupSupport.BuildInitializer.ORnjasxz2xY8A();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static     bool IsReady()  
    {
      return true;
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static     bool IsPending()  
    {
      return false;
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static     void WriteUInt(object writer, uint value)  
    {
      ((System.IO.BinaryWriter)writer).Write(value);
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static     void InitializeStatics()  
    {
      Bootstrap.Bootstrapper.kLjw4iIsCLsZtxc4lksN0j();
    }
  }
}
}
