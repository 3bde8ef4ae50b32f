/*
 * After the base MessageBase output, writes two raw 32-bit header words, then three child fields
 * through a BlockWriter anchored at the start offset. It closes the block at the end, and the
 * write order fixes the on-stream layout.
 */
namespace SimpleRecordWriters
{
	internal class SizedRecordSerializer : MessageBase
	{
		public uint HeaderVersion;
		public uint HeaderFlags;
		public object FirstChild;
		public object SecondChild;
		public object ThirdChild;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Serialize(global::System.IO.BinaryWriter a, SerializationContext b)
		{
			base.Serialize(a, b);
			// Each child field must hold a FieldKind, because it is cast to one before WriteField.
			BlockWriter blockWriter = new BlockWriter(a, GetStartOffset());
			WriteUInt32(a, this.HeaderVersion);
			WriteUInt32(a, this.HeaderFlags);
			blockWriter.WriteField((FieldKind)this.FirstChild, b);
			blockWriter.WriteField((FieldKind)this.SecondChild, b);
			blockWriter.WriteField((FieldKind)this.ThirdChild, b);
			CloseChunk(blockWriter);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt32(object a, uint b)
		{
			((global::System.IO.BinaryWriter)a).Write(b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseChunk(object a)
		{
			((BlockWriter)a).Close();
		}
	}
}
