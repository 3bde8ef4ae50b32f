/*
 * Serializes a record by first running the base MessageBase serialization and then opening a
 * BlockWriter at the start offset. It writes a header field through the block, two raw 32-bit
 * words, and three values through ValueWriter. It then writes three trailer fields through the
 * block and closes it. The order of these writes fixes the byte layout, so a reader must consume
 * the values in the same sequence.
 */
namespace MultiFieldWriters
{
	internal class ExtendedRecordSerializer : MessageBase
	{
		public object HeaderObject;
		public uint VersionNumber;
		public uint FlagBits;
		public object FirstPayload;
		public object SecondPayload;
		public object ThirdPayload;
		public object FirstTrailer;
		public object SecondTrailer;
		public object ThirdTrailer;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Serialize(global::System.IO.BinaryWriter a, SerializationContext b)
		{
			base.Serialize(a, b);
			// Created after base.Serialize, so the header bytes the base writes come before
			// anything this block adds.
			BlockWriter blockWriter = new BlockWriter(a, GetStartOffset());
			blockWriter.WriteField((FieldKind)this.HeaderObject, b);
			WriteUInt32(a, this.VersionNumber);
			WriteUInt32(a, this.FlagBits);
			// These three bypass the BlockWriter and go to the BinaryWriter through ValueWriter,
			// between the raw words and the trailer fields.
			WriteObject(a, this.FirstPayload, b);
			WriteObject(a, this.SecondPayload, b);
			WriteObject(a, this.ThirdPayload, b);
			blockWriter.WriteField((FieldKind)this.FirstTrailer, b);
			blockWriter.WriteField((FieldKind)this.SecondTrailer, b);
			blockWriter.WriteField((FieldKind)this.ThirdTrailer, b);
			CloseChunk(blockWriter);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt32(object a, uint b)
		{
			((global::System.IO.BinaryWriter)a).Write(b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteObject(object a, object b, object e)
		{
			ValueWriter.Write(a, b, e);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseChunk(object a)
		{
			((BlockWriter)a).Close();
		}
	}
}
