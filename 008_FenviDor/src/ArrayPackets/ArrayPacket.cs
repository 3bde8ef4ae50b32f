/*
 * Serializes an array-shaped record into a binary stream. After the base node's content,
 * WriteContent writes a 32-bit Kind, then the Source reference and exactly three entries of Items
 * through a BinaryObjectWriter, then the three 32-bit dimensions. FinishEncoding closes the object
 * writer last. The byte layout is set only by the order of the calls in WriteContent.
 */
namespace ArrayPackets {
	internal class ArrayPacket : uUTC1bgdqFbhQEgrBYG.SerializableNode {
		public uint Kind;
		public object Source;
		public object Items;
		public uint Width;
		public uint Height;
		public uint Depth;
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
			WriteUInt32(writer, Kind);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Source, segments);
			// Items must be an object[] with at least three elements. A null Items, a different
			// type or a shorter array throws part-way through the write. Any elements past index 2
			// are never written.
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)((object[])Items)[0], segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)((object[])Items)[1], segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)((object[])Items)[2], segments);
			WriteUInt32(writer, Width);
			WriteUInt32(writer, Height);
			WriteUInt32(writer, Depth);
			FinishEncoding(objectWriter);
		}
		static ArrayPacket() {
			InitializeStatics();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() {
			VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt32(object writer, uint value) {
			((System.IO.BinaryWriter)writer).Write(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void FinishEncoding(object objectWriter) {
			((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeStatics() {
			StartupServices.Bootstrap.Run2();
		}
	}
}
