/*
 * Writes a pair node after the base content. The payload goes through a BlockWriter, then two
 * uints are written, and the BlockWriter is closed last.
 */
namespace Serialization
{
	using System.IO;
	using System.Runtime.CompilerServices;
	
	
	internal class PairNode : SerializerBase
	{
	#region Fields

		 public object Payload;

		 public uint FirstValue;

		 public uint SecondValue;
	#endregion

	#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteContent(System.IO.BinaryWriter writer, WriteContext context)
		{
		  base.WriteContent(writer, context);
		  BlockWriter blockWriter = new BlockWriter(writer, this.RrFrTuMklN());
		  blockWriter.iLjrEhEkyX((FieldKind) Payload, context);
		  // The two uints follow the payload, so 1 and 2 add 01 00 00 00 02 00 00 00 after it.
		  WriteUInt(writer, FirstValue);
		  WriteUInt(writer, SecondValue);
		  CloseWriter(blockWriter);
		}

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
