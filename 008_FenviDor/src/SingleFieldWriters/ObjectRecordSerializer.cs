/*
 * Runs the base MessageBase serialization, then writes one child field inside a BlockWriter
 * started at the start offset, and closes the block.
 */
namespace SingleFieldWriters
{
	internal class ObjectRecordSerializer : MessageBase
	{
		public object ChildValue;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Serialize(global::System.IO.BinaryWriter a, SerializationContext b)
		{
			base.Serialize(a, b);
			BlockWriter blockWriter = new BlockWriter(a, GetStartOffset());
			// ChildValue must hold a FieldKind, because the cast happens here.
			blockWriter.WriteField((FieldKind)this.ChildValue, b);
			CloseChunk(blockWriter);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseChunk(object a)
		{
			((BlockWriter)a).Close();
		}
	}
}
