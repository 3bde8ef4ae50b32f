#pragma warning disable
using System.IO;
using System.Runtime.CompilerServices;
internal class SimpleRecord : SerializableNode
{
	public uint Revision;
	public object Text;
	public object Data;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void WriteBody(BinaryWriter a, SegmentSerialization.StreamSegmentWriter b)
	{
		base.WriteBody(a, b);
		// The revision is four bytes written after the base body.
		WriteUInt32(a, Revision);
		// Text must be a char array, or the cast throws; a char array is written as its raw
		// characters with no length prefix.
		WriteChars(a, Text);
		WriteRawObject(a, Data);
	}
	internal static void WriteUInt32(object a, uint b)
	{
		((BinaryWriter)a).Write(b);
		return;
	}
	internal static void WriteChars(object a, object b)
	{
		((BinaryWriter)a).Write((char[])b);
		return;
	}
	internal static void WriteRawObject(object a, object b)
	{
		FieldWriter.NxtNuV50sC(a, b);
		return;
	}
}
