/*
 * Serializes a record with a 32-bit tag and two payloads. After the base output it opens a block,
 * writes the tag, writes the first payload through the general value writer, writes the second
 * payload as a block field and then finishes the block. The static constructor calls the shared
 * static initializer before the type is used.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace DualPayloadRecords
{
	internal class DualPayloadRecord : eJA32X7M2Xh5A7F7rL8.SerializerBase
	{
		public uint Tag;

		public object FirstPayload;

		public object SecondPayload;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Serialize(BinaryWriter writer, YFeysm7keqTtKI1xiVf.WriteContext context)
		{
			base.Serialize(writer, context);
			ME473e7snZyeJg0RXqm.BlockWriter block = new ME473e7snZyeJg0RXqm.BlockWriter(writer, GetBlockKind());
			WriteUInt(writer, Tag);
			// FirstPayload goes through ValueWriter with the context, while SecondPayload is cast
			// to FieldKind for the block, so SecondPayload must hold that type or the cast throws.
			WriteObject(writer, FirstPayload, context);
			block.WriteField((z8FHcf2buAQBrKreaTC.FieldKind)SecondPayload, context);
			FinishWrite(block);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DualPayloadRecord()
		{
			InitializeStatics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase()
		{
			Diagnostics.StartupHook.EnsureLoaded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUInt(object a, uint b)
		{
			((BinaryWriter)a).Write(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteObject(object a, object b, object c)
		{
			exHOLO2hF721MvfA6dv.ValueWriter.Write(a, b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FinishWrite(object a)
		{
			((ME473e7snZyeJg0RXqm.BlockWriter)a).Finish();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.StaticInitializer.Initialize();
		}
	}
}
