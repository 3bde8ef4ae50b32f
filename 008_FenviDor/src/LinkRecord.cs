#pragma warning disable
using System;
using System.IO;
using System.Runtime.CompilerServices;
internal class LinkRecord : SerializableNode
{
	public uint Version;
	public object PrimaryRef;
	public object SecondaryRef;
	public object FirstLink;
	public object SecondLink;
	public object ThirdLink;
	public object FourthLink;
	public object FifthLink;
	public object SixthLink;
	public object SeventhLink;
	public object EighthLink;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void WriteBody(BinaryWriter a, SegmentSerialization.StreamSegmentWriter b)
	{
		base.WriteBody(a, b);
		BinaryObjectWriter c = new BinaryObjectWriter(a, KHSen6wNm2());
		// The version is written straight to the stream as four bytes, ahead of the two references
		// and the links.
		WriteUInt32(a, Version);
		WriteObject(a, PrimaryRef, b);
		WriteObject(a, SecondaryRef, b);
		// All eight links must be null or ObjectReference instances, or the cast throws before
		// anything further is written.
		c.jtYNz3dA6t((ObjectReference)FirstLink, b);
		c.jtYNz3dA6t((ObjectReference)SecondLink, b);
		c.jtYNz3dA6t((ObjectReference)ThirdLink, b);
		c.jtYNz3dA6t((ObjectReference)FourthLink, b);
		c.jtYNz3dA6t((ObjectReference)FifthLink, b);
		c.jtYNz3dA6t((ObjectReference)SixthLink, b);
		c.jtYNz3dA6t((ObjectReference)SeventhLink, b);
		c.jtYNz3dA6t((ObjectReference)EighthLink, b);
		// The object writer is finished only after the eighth link has been written.
		FinishWriter(c);
		return;
	}
	internal static void WriteUInt32(object a, uint b)
	{
		((BinaryWriter)a).Write(b);
		return;
	}
	internal static void WriteObject(object a, object b, object c)
	{
		FieldWriter.IMcNpsRGgk(a, b, c);
		return;
	}
	internal static void FinishWriter(object a)
	{
		((BinaryObjectWriter)a).iUne99itdr();
		return;
	}
}
