/*
 * Writes a header record: after the base node's content come a 32-bit Id and four 16-bit values,
 * then the Data and Signature references through a BinaryObjectWriter that FinishEncoding closes.
 * With BinaryWriter's fixed sizes, the primitive part is always 12 bytes: 4 for Id plus 2 for each
 * ushort.
 */
namespace HeaderPackets {
	internal class HeaderPacket : uUTC1bgdqFbhQEgrBYG.SerializableNode {
		public uint Id;
		public ushort Version;
		public ushort Flags;
		public ushort Reserved;
		public ushort Revision;
		public object Data;
		public object Signature;
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
			WriteUInt32(writer, Id);
			WriteUInt16(writer, Version);
			WriteUInt16(writer, Flags);
			// Reserved is written like the other fields, so dropping this call would shift
			// Revision and everything after it by two bytes.
			WriteUInt16(writer, Reserved);
			WriteUInt16(writer, Revision);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Data, segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Signature, segments);
			FinishEncoding(objectWriter);
		}
		public HeaderPacket() {
			InitializeRuntime();
		}
		static HeaderPacket() {
			InitializeStatics();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt32(object writer, uint value) {
			((System.IO.BinaryWriter)writer).Write(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt16(object writer, ushort value) {
			((System.IO.BinaryWriter)writer).Write(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void FinishEncoding(object objectWriter) {
			((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() {
			VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeStatics() {
			StartupServices.Bootstrap.Run2();
		}
	}
}
