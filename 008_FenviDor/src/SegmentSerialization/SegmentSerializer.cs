/*
 * Writes a segment tree to a stream. Each entry point wraps the stream in a BinaryWriter, builds a
 * SegmentWriteContext from the start segment and that writer, and lets the start segment write
 * itself through GlF4MZqwmy. It then calls EM6kdOVoWT on the context. Only WriteSegment with a
 * non-null monitor takes the progress overload; WriteSegmentToStream and the legacy path use the
 * plain one.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using bhNHHlc13kI3o0mdemE;
using k16yLOEeCF84WGq5NoL;
using YN584Kv1wZahBbtGbTF;
namespace SegmentSerialization{using System;internal static class SegmentSerializer{[MethodImpl(MethodImplOptions.NoInlining)]
public static void
WriteSegmentToStream([NotNull]
 Segment startSeg,
 object a)
{
// The stream arrives as object and is cast here, so anything other than a Stream throws
// InvalidCastException. The null monitor selects the path without progress.
WriteSegmentCore(startSeg,
(System.IO.Stream)a,
(FenviDor.Asynchronous.IProgressMonitor)null);}
[MethodImpl(MethodImplOptions.NoInlining)]
public static void
WriteSegment([NotNull]
 Segment startSeg,
 [NotNull]
 System.IO.Stream stream,
 [NotNull]
 IProgressMonitor progressMonitor)
{
WriteSegmentCore(startSeg,
stream,
progressMonitor);}
[MethodImpl(MethodImplOptions.NoInlining)]
private static void
WriteSegmentCore([NotNull]
 Segment startSeg,
 [NotNull]
 System.IO.Stream stream,
 [CanBeNull]
 IProgressMonitor progressMonitor)
{
BinaryWriter
writer;
SegmentWriteContext
serializer;
// The writer is never disposed or closed here, so the stream stays open for the caller afterwards.
writer=
new
BinaryWriter(stream);
serializer=
new
SegmentWriteContext(startSeg,
writer);
if(progressMonitor!=null)
{
WriteNodeWithProgress(startSeg,
writer,
serializer,
progressMonitor);
}
else
{
WriteNode(startSeg,
writer,
serializer);
}
// EM6kdOVoWT runs only after the whole tree is written; if a node write throws, this call is
// skipped because there is no try/finally.
CloseContext(serializer);
}
[MethodImpl(MethodImplOptions.NoInlining)]
public static void
WriteLegacySegment([NotNull]
 LegacySegment startSeg,
 [NotNull]
 System.IO.Stream stream,
 [NotNull]
 IProgressMonitor progressMonitor)
{
WriteLegacySegmentCore(startSeg,
stream,
progressMonitor);}
[MethodImpl(MethodImplOptions.NoInlining)]
private static void
WriteLegacySegmentCore([NotNull]
 LegacySegment startSeg,
 [NotNull]
 System.IO.Stream stream,
 [CanBeNull]
 IProgressMonitor progressMonitor)
{
BinaryWriter
writer;
SegmentWriteContext
serializer;
writer=
new
BinaryWriter(stream);
serializer=
new
SegmentWriteContext(startSeg,
writer);
if(progressMonitor!=null)
{
WriteNode(startSeg,
writer,
serializer);
}
else
{
WriteNode(startSeg,
writer,
serializer);
}
CloseContext(serializer);
}
/// <summary>
/// These helpers cast their object arguments: the first must be a GraphicLayoutInfo, the second a
/// BinaryWriter, the third a SegmentWriteContext and, for the progress variant, the fourth an
/// IProgressMonitor.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
WriteNode(
object
a,
object b,
object c)
{
((vdrEVEEde8c4nscPc36.GraphicLayoutInfo)a).GlF4MZqwmy((System.IO.BinaryWriter)b,
(SegmentWriteContext)c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
WriteNodeWithProgress(
object
a,
object b,
object c,
object d)
{
((vdrEVEEde8c4nscPc36.GraphicLayoutInfo)a).GlF4MZqwmy((System.IO.BinaryWriter)b,
(SegmentWriteContext)c,
(FenviDor.Asynchronous.IProgressMonitor)d);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
OpenContext(
object
a)
{
((SegmentWriteContext)a).d8aG3YZ1aG();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
CloseContext(
object
a)
{
((SegmentWriteContext)a).EM6kdOVoWT();
}
}
}
