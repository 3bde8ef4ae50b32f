/*
 * Serializes a node with one child. It writes the base GlF4MZqwmy output, then Version as a uint,
 * then Child through a ChildWriter built from EMvGFOxpwY(), which CloseScope closes with
 * pRlGMMOkLG after the child is written.
 */
using System.IO;
using System.Runtime.CompilerServices;
using k16yLOEeCF84WGq5NoL;
namespace SingleChildNodes{internal
class
SingleChildNodeWriter
:
vdrEVEEde8c4nscPc36.GraphicLayoutInfo
{
public
uint
Version;
public
object
Child;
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
Version);
// A non-null Child that is not a ChildNode throws InvalidCastException at this cast.
c.uDTG5QUk9e((RuDOoL20k2sSolKSX4F.ChildNode)Child,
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
