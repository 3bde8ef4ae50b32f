/*
 * Writes a checkpoint record: after the base node's content come one 32-bit unsigned value and
 * three 32-bit signed values, 16 bytes in all, then four objects. This packet uses no
 * BinaryObjectWriter and no finishing call. Each object goes through WriteObject, which hands the
 * writer, the value and the segment writer to FieldWriter.IMcNpsRGgk without any cast.
 */
namespace Packets.Control {
	internal class CheckpointPacket : uUTC1bgdqFbhQEgrBYG.SerializableNode {
		public uint Sequence;
		public int Checksum;
		public int Length;
		public int Priority;
		public object Payload;
		public object Header;
		public object Body;
		public object Trailer;
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			WriteUInt32(writer, Sequence);
			WriteInt32(writer, Checksum);
			WriteInt32(writer, Length);
			WriteInt32(writer, Priority);
			// The objects follow the primitives in this fixed order. Inserting or reordering any
			// write changes the byte offsets of everything after it.
			WriteObject(writer, Payload, segments);
			WriteObject(writer, Header, segments);
			WriteObject(writer, Body, segments);
			WriteObject(writer, Trailer, segments);
		}
		static CheckpointPacket() {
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
		internal static void WriteInt32(object writer, int value) {
			((System.IO.BinaryWriter)writer).Write(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteObject(object writer, object value, object segments) {
			x174fPH5wm4xDBGDHwK.FieldWriter.IMcNpsRGgk(writer, value, segments);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeStatics() {
			StartupServices.Bootstrap.Run2();
		}
	}
}
