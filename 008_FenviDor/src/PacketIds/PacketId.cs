/*
 * Represents an identifier made of four 16-bit segments. It is written as 8 bytes, Segment0 first,
 * and ordered by a 64-bit key. Both CompareTo methods reduce to comparing the keys built by
 * GetKey, with Segment3 as the most significant part.
 */
using System;

namespace PacketIds {
	internal class PacketId : uUTC1bgdqFbhQEgrBYG.SerializableNode, System.IComparable<PacketId>, System.IComparable {
		public ushort Segment0;
		public ushort Segment1;
		public ushort Segment2;
		public ushort Segment3;
		public override void WriteContent(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segments) {
			base.WriteContent(writer, segments);
			WriteUInt16(writer, Segment0);
			WriteUInt16(writer, Segment1);
			WriteUInt16(writer, Segment2);
			WriteUInt16(writer, Segment3);
		}
		public int CompareTo([Torvoto.Annotations.NotNullAttribute] PacketId other) {
			if (other == null) throw new System.ArgumentNullException("other");
			// Equal keys give 0 even for different instances. Comparing rather than subtracting
			// keeps the result at -1, 0 or 1 with no overflow.
			ulong own = GetKey();
			ulong theirs = KeyOf(other);
			if (own > theirs) return 1;
			if (own == theirs) return 0;
			return -1;
		}
		private ulong GetKey() {
			// The multipliers are 2^48, 2^32 and 2^16, so each segment fills its own 16 bits and
			// the sum stays within ulong. For example, Segment1 = 2 and Segment0 = 1 with the rest
			// zero give 2*65536+1 = 131073.
			return Segment3*281474976710656ul + Segment2*4294967296ul + Segment1*65536ul + Segment0;
		}
		int System.IComparable.CompareTo([Torvoto.Annotations.NotNullAttribute] object obj) {
			if (obj == null) throw new System.ArgumentNullException("obj");
			// Any non-null object that is not a PacketId is rejected with ArgumentException
			// instead of being compared.
			if (!(obj is PacketId)) throw new System.ArgumentException("参数必须是PicFtId类型。");
			return CompareTo(obj as PacketId);
		}
		public PacketId() {
			InitializeRuntime();
		}
		static PacketId() {
			InitializeStatics();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt16(object writer, ushort value) {
			((System.IO.BinaryWriter)writer).Write(value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ulong KeyOf(object id) {
			return ((PacketId)id).GetKey();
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
