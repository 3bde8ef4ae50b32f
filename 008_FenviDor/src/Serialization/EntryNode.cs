/*
 * Serializes an entry into a BinaryWriter after the base content, in a fixed order. It writes the
 * version, four objects through ValueWriter, and flags and kind as uints. The two uint arrays and
 * six further values then go through a BlockWriter, which is closed last. A nested WriteState
 * captures this node and the writer, so the array writes can be registered with the BlockWriter as
 * delegates instead of being written inline.
 */
namespace Serialization
{
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;
	
	
	internal class EntryNode : SerializerBase
	{
	#region Fields

		/// <summary>
		/// WriteContent reads elements 0 and 1, so this array must hold at least two entries or
		/// writing throws.
		/// </summary>
		private ActionListWrapper[] children;
		 public uint Version;

		 public object Name;

		 public object Title;

		 public object Description;

		 public object Label;

		 public uint Flags;

		 public uint Kind;

		 public object Values;

		 public object Counts;

		 public object Extra;

		 public object Target;

		 public object Owner;

		 public object Parent;
	#endregion

	#region Properties

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionListWrapper[] GetChildren()
		{
			return children;
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		private void SetChildren(ActionListWrapper[] value)
		{
			children = value;
		}
	#endregion

	#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteContent(System.IO.BinaryWriter writer, WriteContext context)
		{
		  WriteState state = new WriteState();
		  state.Host = this;
		  state.writer = writer;
		  // Base content comes first and every later write follows call order, so reordering any
		  // line here changes the byte layout.
		  base.WriteContent(state.writer, context);
		  BlockWriter blockWriter = new BlockWriter(state.writer, this.RrFrTuMklN());
		  // BinaryWriter writes a uint as four little-endian bytes, so a Version of 3 becomes 03
		  // 00 00 00.
		  WriteUInt(state.writer, Version);
		  WriteObject(state.writer, Name, context);
		  WriteObject(state.writer, Title, context);
		  WriteObject(state.writer, Description, context);
		  WriteObject(state.writer, Label, context);
		  WriteUInt(state.writer, Flags);
		  WriteUInt(state.writer, Kind);
		  // A null array is written immediately as a four-byte zero int. A non-null array is
		  // handed to the BlockWriter as a delegate.
		  if (Values == null)
		  {
		    WriteInt(state.writer, 0);
		  }
		  else
		  {
		    RegisterAction(blockWriter, new Action(state.WriteValues));
		  }
		  if (Counts == null)
		  {
		    WriteInt(state.writer, 0);
		  }
		  else
		  {
		    RegisterAction(blockWriter, new Action(state.WriteCounts));
		  }
		  blockWriter.iLjrEhEkyX((FieldKind) Extra, context);
		  blockWriter.iLjrEhEkyX((FieldKind) Target, context);
		  // The children sit between Target and Owner in the sequence. Any elements past index 1
		  // are not written.
		  blockWriter.iLjrEhEkyX(GetChildren()[0], context);
		  blockWriter.iLjrEhEkyX(GetChildren()[1], context);
		  blockWriter.iLjrEhEkyX((FieldKind) Owner, context);
		  blockWriter.iLjrEhEkyX((FieldKind) Parent, context);
		  CloseWriter(blockWriter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteUInt(object object_0, uint uint_0)
		{
		  ((BinaryWriter) object_0).Write(uint_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteObject(object object_0, object object_1, object object_2)
		{
		  ValueWriter.MRorwDZbRX(object_0, object_1, object_2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RegisterAction(object object_0, object object_1)
		{
		  ((BlockWriter) object_0).Dp3rPUXM0q((Action) object_1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteInt(object object_0, int int_0)
		{
		  ((BinaryWriter) object_0).Write(int_0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseWriter(object object_0)
		{
		  ((BlockWriter) object_0).HvRrhML2FS();
		}
	#endregion

		private sealed class WriteState
		{
			public EntryNode Host;

			public BinaryWriter writer;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void WriteValues()
			{
			  // The cast throws InvalidCastException unless Values holds a uint[]. Values is read
			  // when the delegate runs, not when it is registered.
			  uint[] values = (uint[]) Host.Values;
			  for (int index = 0; index < values.Length; index++)
			  {
			    uint value = values[index];
			    WriteUInt(writer, value);
			  }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void WriteCounts()
			{
			  // Each count becomes four bytes, so {1, 2} yields eight bytes, and this loop writes
			  // no length before them.
			  uint[] counts = (uint[]) Host.Counts;
			  for (int index = 0; index < counts.Length; index++)
			  {
			    uint value = counts[index];
			    WriteUInt(writer, value);
			  }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteUInt(object object_0, uint uint_0)
			{
			  ((BinaryWriter) object_0).Write(uint_0);
			}
		}
	}
}
