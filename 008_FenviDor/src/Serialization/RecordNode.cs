/*
 * Writes a record node after the base content. Four uint counts go straight to the BinaryWriter,
 * and seven items then go through a BlockWriter, which is closed only after the last item. Stream
 * order follows call order, so the counts always precede the items.
 */
namespace Serialization
{
	using System.IO;
	using System.Runtime.CompilerServices;
	
	
	internal class RecordNode : SerializerBase
	{
	#region Fields

		 public uint FirstCount;

		 public uint SecondCount;

		 public uint ThirdCount;

		 public uint FourthCount;

		 public object FirstItem;

		 public object SecondItem;

		 public object ThirdItem;

		 public object FourthItem;

		 public object FifthItem;

		 public object SixthItem;

		 public object SeventhItem;
	#endregion

	#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteContent(System.IO.BinaryWriter writer, WriteContext context)
		{
		  base.WriteContent(writer, context);
		  BlockWriter blockWriter = new BlockWriter(writer, this.RrFrTuMklN());
		  // Each count takes four little-endian bytes, for sixteen in total, so a FirstCount of 5
		  // is written as 05 00 00 00.
		  WriteUInt(writer, FirstCount);
		  WriteUInt(writer, SecondCount);
		  WriteUInt(writer, ThirdCount);
		  WriteUInt(writer, FourthCount);
		  blockWriter.iLjrEhEkyX((FieldKind) FirstItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) SecondItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) ThirdItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) FourthItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) FifthItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) SixthItem, context);
		  blockWriter.iLjrEhEkyX((FieldKind) SeventhItem, context);
		  CloseWriter(blockWriter);
		}

		/// <summary>
		/// The writer is taken as object and cast, so passing anything other than a BinaryWriter
		/// throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUInt(object object_0, uint uint_0)
		{
		  ((BinaryWriter) object_0).Write(uint_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseWriter(object object_0)
		{
		  ((BlockWriter) object_0).HvRrhML2FS();
		}
	#endregion
	}
}
