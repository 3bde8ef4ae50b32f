/*
 * Writes a node that carries a single object. After the base node's content, Inner is cast to
 * ObjectReference and passed through a BinaryObjectWriter created for this call, and
 * FinishEncoding then closes that writer.
 */
namespace WrapperPackets {
	internal class WrapperPacket : uUTC1bgdqFbhQEgrBYG.SerializableNode {
		public object Inner;
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
			// A non-null Inner of any other type throws InvalidCastException after the base
			// content has already been written.
			objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Inner, segments);
			FinishEncoding(objectWriter);
		}
		public WrapperPacket() {
			InitializeRuntime();
		}
		/// <summary>
		/// Like any static constructor, this runs once for the type, before its first use.
		/// </summary>
		static WrapperPacket() {
			InitializeStatics();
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
