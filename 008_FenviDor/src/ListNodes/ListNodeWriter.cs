/*
 * Serializes a list node. It writes the base output, then Count as a 32-bit int, then each element
 * of Items in enumeration order through a ChildWriter that pRlGMMOkLG closes after the loop.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using k16yLOEeCF84WGq5NoL;
using rwey5iM3O9iJSE8MyGO;
namespace ListNodes{internal
class
ListNodeWriter
:
vdrEVEEde8c4nscPc36.GraphicLayoutInfo
{
public
System.Collections.Generic.IList<rwey5iM3O9iJSE8MyGO.Item2>
Items;
public
int
Count;
[MethodImpl(MethodImplOptions.NoInlining)]
public
override
void
GlF4MZqwmy(BinaryWriter a,
SegmentWriteContext b)
{
base.GlF4MZqwmy(a,
b);
RhFgP2EcsVk5jprVeXa.ChildWriter c=
new
RhFgP2EcsVk5jprVeXa.ChildWriter(a,
EMvGFOxpwY());
// Count is taken from its own field rather than from Items, while the loop writes every element
// Items holds.
WriteInt32(a,
Count);
foreach(var
d in
Items)
{
c.uDTG5QUk9e(d,
b);
}
c.pRlGMMOkLG();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static
void
WriteInt32(
object a,
int b)
{
((System.IO.BinaryWriter)a).Write(b);
}
}
}
