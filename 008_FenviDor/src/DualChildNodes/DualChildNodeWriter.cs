/*
 * Serializes a node with two children. It writes the base GlF4MZqwmy output, then Count as a uint,
 * then First and Second in that order through one ChildWriter built from EMvGFOxpwY(), which
 * CloseScope closes with pRlGMMOkLG once both are written.
 */
using System.IO;
using System.Runtime.CompilerServices;
using k16yLOEeCF84WGq5NoL;
namespace DualChildNodes{internal
class
DualChildNodeWriter
:
vdrEVEEde8c4nscPc36.GraphicLayoutInfo
{
public
uint
Count;
public
object
First;
public
object
Second;
[MethodImpl(MethodImplOptions.NoInlining)]
public
override
void
GlF4MZqwmy(BinaryWriter a,
SegmentWriteContext b)
{
base.GlF4MZqwmy(a,
b);

var
c=
new
RhFgP2EcsVk5jprVeXa.ChildWriter(a,
EMvGFOxpwY());
WriteUInt(a,
Count);
// A non-null First or Second that is not a ChildNode throws InvalidCastException at these casts.
c.uDTG5QUk9e((RuDOoL20k2sSolKSX4F.ChildNode)First,
b);
c.uDTG5QUk9e((RuDOoL20k2sSolKSX4F.ChildNode)Second,
b);
CloseScope(c);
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
CloseScope(
object a)
{
((RhFgP2EcsVk5jprVeXa.ChildWriter)a).pRlGMMOkLG();
}
}
}
