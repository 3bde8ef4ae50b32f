#pragma warning disable
using System.IO;
using System.Runtime.CompilerServices;
internal class CountRecord : SerializableNode
{
	public uint Count;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void WriteBody(BinaryWriter a, SegmentSerialization.StreamSegmentWriter b)
	{
		base.WriteBody(a, b);
		// The count is written as a four-byte unsigned value right after the base body, so the
		// count 3 is written as 4 bytes.
		WriteCount(a, Count);
		return;
	}
	internal static void WriteCount(object a, uint b)
	{
		((BinaryWriter)a).Write(b);
		return;
	}
}
