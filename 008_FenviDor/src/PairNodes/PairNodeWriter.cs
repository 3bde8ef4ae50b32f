/*
 * Serializes a node with two children without creating a ChildWriter. After the base output it
 * writes Version as a uint, then passes FirstChild and SecondChild, in that order, to
 * NodeWriteHelper.D02GJkfZgq together with the writer and context.
 */
using System.IO;
using System.Runtime.CompilerServices;
using k16yLOEeCF84WGq5NoL;
namespace PairNodes{internal
class
PairNodeWriter
:
vdrEVEEde8c4nscPc36.GraphicLayoutInfo
{
public
uint
Version;
public
object
FirstChild;
public
object
SecondChild;
[MethodImpl(MethodImplOptions.NoInlining)]
public
override
void
GlF4MZqwmy(BinaryWriter a,
SegmentWriteContext b)
{
base.GlF4MZqwmy(a,
b);
WriteUInt(a,
Version);
WriteChild(a,
FirstChild,
b);
WriteChild(a,
SecondChild,
b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
WriteUInt(
object a,
uint b)
{
((System.IO.BinaryWriter)a).Write(b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
WriteChild(
object a,
object b,
object c)
{
BPSNV026YVa2mpJT73x.NodeWriteHelper.D02GJkfZgq(a,
b,
c);
}
}
}
