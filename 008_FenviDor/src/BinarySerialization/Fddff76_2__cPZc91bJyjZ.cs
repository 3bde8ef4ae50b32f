/*
 * Defines binary-serializable records and collections: a tagged record, a registry, a startup
 * sequence and a four-part picture identifier. Each serializable type first calls the base
 * Serialize and then appends its own fields through a BinaryWriter. The tagged record writes its
 * payload inside a block that is opened before its writes and finished after them. Every
 * constructor calls a shared instance hook, and every static constructor calls a shared static
 * initializer. The collection constructors fill themselves through Populate after that hook, and
 * PictureId orders instances by packing its four 16-bit parts into one 64-bit key.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;

namespace BinarySerialization
{
	internal class TaggedRecord : eJA32X7M2Xh5A7F7rL8.SerializerBase
	{
		public uint Tag;
		public object Value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Serialize(BinaryWriter writer, YFeysm7keqTtKI1xiVf.WriteContext context)
		{
			base.Serialize(writer, context);
			// The block is opened with the kind from GetBlockKind before the tag is written, and
			// FinishWrite closes it only after the field is written.
			ME473e7snZyeJg0RXqm.BlockWriter block = new ME473e7snZyeJg0RXqm.BlockWriter(writer, GetBlockKind());
			WriteUInt(writer, Tag);
			// Value is cast to FieldKind here, so it must hold that type or the cast throws at
			// write time.
			block.WriteField((z8FHcf2buAQBrKreaTC.FieldKind)Value, context);
			FinishWrite(block);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TaggedRecord()
		{
			InitializeBase();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static TaggedRecord()
		{
			InitializeStatics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUInt(object a, uint b)
		{
			((System.IO.BinaryWriter)a).Write(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FinishWrite(object a)
		{
			((ME473e7snZyeJg0RXqm.BlockWriter)a).Finish();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase()
		{
			Diagnostics.StartupHook.EnsureLoaded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.StaticInitializer.Initialize();
		}
	}
}
namespace Containers
{
	internal partial class Registry : zXwK7g7grgj7ol2uFct.RegistryBase<TLZ7WUVDev825YJIvbo.ActionItem>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Registry()
		{
			InitializeBase();
			// Populate receives the new instance itself, after InitializeBase has run.
			Populate(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Registry()
		{
			InitializeStatics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase()
		{
			Diagnostics.StartupHook.EnsureLoaded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.StaticInitializer.Initialize();
		}
	}
}
namespace Sequencing
{
	internal partial class StartupSequence : mo9CKT2XiiSiuNhJLbq.CollectionBase<nct3j3V82nq1xCedHiH.KeyType, Identifiers.PictureId>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public StartupSequence()
		{
			InitializeBase();
			Populate(this);
			// Version is assigned after Populate, so a new instance ends with 8 whatever Populate
			// did.
			Version = 8u;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static StartupSequence()
		{
			InitializeStatics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase()
		{
			Diagnostics.StartupHook.EnsureLoaded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.StaticInitializer.Initialize();
		}
	}
}
namespace Identifiers
{
	internal class PictureId : eJA32X7M2Xh5A7F7rL8.SerializerBase, IComparable<PictureId>, IComparable
	{
		/// <summary>
		/// The parts are declared from least to most significant, and ComputeKey and Serialize both
		/// follow that order.
		/// </summary>
		public ushort LowestPart;
		public ushort SecondPart;
		public ushort ThirdPart;
		public ushort HighestPart;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Serialize(BinaryWriter writer, YFeysm7keqTtKI1xiVf.WriteContext context)
		{
			base.Serialize(writer, context);
			// Parts are written lowest first, each as two little-endian bytes, which adds eight
			// bytes after the base output.
			WriteUShort(writer, LowestPart);
			WriteUShort(writer, SecondPart);
			WriteUShort(writer, ThirdPart);
			WriteUShort(writer, HighestPart);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int CompareTo([NotNull] PictureId other)
		{
			// A null argument throws rather than sorting first, so callers must filter out nulls
			// before sorting.
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			ulong a = ComputeKey();
			ulong b = KeyOf(other);
			if (a > b)
			{
				return 1;
			}
			if (a == b)
			{
				return 0;
			}
			return -1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ulong ComputeKey()
		{
			// Each part takes its own 16-bit slot (multipliers 2^48, 2^32, 2^16 and 1), so the key
			// fits a ulong without overflow and HighestPart dominates the comparison. For example,
			// SecondPart 2 and LowestPart 5 with the others 0 gives 2*65536+5 = 131077, while any
			// nonzero HighestPart gives at least 281474976710656.
			return HighestPart * 281474976710656ul + ThirdPart * 4294967296ul + SecondPart * 65536ul + LowestPart;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparable.CompareTo([NotNull] object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// A non-null object of another type gets an ArgumentException instead of a comparison.
			if (!(obj is PictureId))
			{
				throw new ArgumentException("参数必须是PicFtId类型。");
			}
			return CompareTo(obj as PictureId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PictureId()
		{
			InitializeBase();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static PictureId()
		{
			InitializeStatics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUShort(object a, ushort b)
		{
			((System.IO.BinaryWriter)a).Write(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ulong KeyOf(object a)
		{
			return ((PictureId)a).ComputeKey();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBase()
		{
			Diagnostics.StartupHook.EnsureLoaded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.StaticInitializer.Initialize();
		}
	}
}
