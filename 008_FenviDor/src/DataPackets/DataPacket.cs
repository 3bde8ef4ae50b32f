/*
 * Writes a record of five 32-bit values and six object references into a binary stream, after
 * whatever the base node writes. The five uints go straight to the BinaryWriter as 20 bytes. The
 * five slots and the trailer value pass through one BinaryObjectWriter built for each call, and
 * FinishEncoding closes that writer last. The trailer lives in a private field reached only
 * through TrailerInfo and SetTrailerInfo.
 */
namespace DataPackets {
	internal class DataPacket : uUTC1bgdqFbhQEgrBYG.SerializableNode {
		public uint Stamp;
		public uint Channel;
		public uint Group;
		public uint Mask;
		public uint Checksum;
		public object Slot0;
		public object Slot1;
		public object Slot2;
		public object Slot3;
		public object Slot4;
		/// <summary>
		/// Keeps its default value until SetTrailerInfo is called. WriteContent reads it through
		/// TrailerInfo as the sixth and last object.
		/// </summary>
		private I9HdLWBuEOFpegLxgii.DataValue trailerInfo;
		public I9HdLWBuEOFpegLxgii.DataValue TrailerInfo() {
			return trailerInfo;
		}
		public void SetTrailerInfo(I9HdLWBuEOFpegLxgii.DataValue value) {
			trailerInfo = value;
		}
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
			WriteUInt32(writer, Stamp);
			WriteUInt32(writer, Channel);
			WriteUInt32(writer, Group);
			WriteUInt32(writer, Mask);
			WriteUInt32(writer, Checksum);
			// Each slot is cast to ObjectReference, so a slot holding any other non-null type
			// throws InvalidCastException and stops the write part-way.
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Slot0, segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Slot1, segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Slot2, segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Slot3, segments);
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Slot4, segments);
			objectWriter.jtYNz3dA6t(TrailerInfo(), segments);
			FinishEncoding(objectWriter);
		}
		public DataPacket() {
			InitializeRuntime();
		}
		static DataPacket() {
			InitializeStatics();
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
		internal static void InitializeRuntime() {
			VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeStatics() {
			StartupServices.Bootstrap.Run2();
		}
	}
}
