#pragma warning disable
using System.IO;
using System.Runtime.CompilerServices;
internal class ExtendedRecord2 : SerializableNode
{
	public uint HeaderVersion;
	public object HeaderName;
	public uint Width;
	public uint Height;
	public uint Depth;
	public object Title;
	public object Subtitle;
	public object Caption;
	public object Summary;
	public object Notes;
	public object Remarks;
	public object Annotation;
	private WrapperPacket[] nodes;
	public object Label;
	public object Description;
	public object Tag;
	public object Footer;
	private LinkEntry[] links;
	public object Terminator;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public WrapperPacket[] Nodes()
	{
		return nodes;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public LinkEntry[] Links()
	{
		return links;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void WriteBody(BinaryWriter a, SegmentSerialization.StreamSegmentWriter b)
	{
		base.WriteBody(a, b);
		BinaryObjectWriter c = new BinaryObjectWriter(a, KHSen6wNm2());
		// The version and name come first, followed by the three dimensions, each written as a
		// four-byte unsigned integer.
		WriteUInt32(a, HeaderVersion);
		WriteObject(a, HeaderName, b);
		WriteUInt32(a, Width);
		WriteUInt32(a, Height);
		WriteUInt32(a, Depth);
		// Each of these fields must be null or an ObjectReference, since the cast throws on any
		// other type.
		c.jtYNz3dA6t((ObjectReference)Title, b);
		c.jtYNz3dA6t((ObjectReference)Subtitle, b);
		c.jtYNz3dA6t((ObjectReference)Caption, b);
		c.jtYNz3dA6t((ObjectReference)Summary, b);
		c.jtYNz3dA6t((ObjectReference)Notes, b);
		c.jtYNz3dA6t((ObjectReference)Remarks, b);
		c.jtYNz3dA6t((ObjectReference)Annotation, b);
		// The node array must hold at least two entries, or indexing throws; only the first two
		// are written.
		c.jtYNz3dA6t(Nodes()[0], b);
		c.jtYNz3dA6t(Nodes()[1], b);
		c.jtYNz3dA6t((ObjectReference)Label, b);
		c.jtYNz3dA6t((ObjectReference)Description, b);
		// Tag goes through the general field writer rather than as a reference, so a non-reference
		// value is allowed here.
		WriteObject(a, Tag, b);
		c.jtYNz3dA6t((ObjectReference)Footer, b);
		// The link array must also hold at least two entries; any entries past the second are
		// ignored.
		c.jtYNz3dA6t(Links()[0], b);
		c.jtYNz3dA6t(Links()[1], b);
		c.jtYNz3dA6t((ObjectReference)Terminator, b);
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
