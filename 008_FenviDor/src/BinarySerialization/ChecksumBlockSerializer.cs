/*
 * Writes one header block: raw payload bytes, a format version, two 32-bit slots and the root
 * object through a BlockWriter. The stream positions of the two slots are stored in a BlockState,
 * along with the writer and context. Two handlers are registered on the context with
 * AddFinishedHandler. When the context invokes them, they seek back and overwrite the record-count
 * slot with the context size and the flags slot with the context checksum. Setting Position like
 * this needs a seekable stream. Both public Serialize overloads run SerializeCore, which wraps the
 * root write in a progress sub-task only when a monitor is given.
 */
using System;
using FenviDor.Asynchronous;

namespace BinarySerialization
{
	internal class ChecksumBlockSerializer : MessageBase
	{
		/// <summary>
		/// Cast to byte[] when written, so it must hold a byte array; BinaryWriter writes it raw
		/// with no length prefix.
		/// </summary>
		public object Payload;
		public uint FormatVersion;
		/// <summary>
		/// Written only as a placeholder; OnSizeCompleted later replaces these four bytes with the
		/// context size.
		/// </summary>
		public int RecordCount;
		/// <summary>
		/// Written only as a placeholder; OnChecksumCompleted later replaces these four bytes with
		/// the context checksum.
		/// </summary>
		public uint Flags;
		/// <summary>
		/// Must hold a FieldKind, because it is cast to one before being handed to
		/// BlockWriter.WriteField.
		/// </summary>
		public object RootObject;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Serialize(global::System.IO.BinaryWriter a, SerializationContext b, IProgressMonitor e)
		{
			SerializeCore(a, b, e);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Serialize(global::System.IO.BinaryWriter a, SerializationContext b)
		{
			SerializeCore(a, b, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SerializeCore(global::System.IO.BinaryWriter a, SerializationContext b, IProgressMonitor e)
		{
			// The state object is what the two finished handlers capture, so writer, context and
			// both slot positions must be set on it before the handlers are subscribed.
			BlockState state = new BlockState();
			state.writer = a;
			state.context = b;
			if (state.writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (state.context == null)
			{
				throw new global::System.ArgumentNullException("context");
			}
			// Taken before the payload is written, so the BlockWriter's start offset covers the
			// whole block, including the leading bytes.
			long startPosition = GetPosition(GetStream(state.writer));
			BlockWriter blockWriter = new BlockWriter(state.writer, startPosition);
			WriteBytes(state.writer, this.Payload);
			WriteUInt32(state.writer, this.FormatVersion);
			// Position of the next four bytes: the RecordCount written here is the slot that
			// OnSizeCompleted overwrites.
			state.sizePosition = GetPosition(GetStream(state.writer));
			WriteInt32(state.writer, this.RecordCount);
			SubscribeHandler(state.context, new EventHandler(state.OnSizeCompleted));
			// Recorded before Flags is written, so the checksum later lands in the Flags slot.
			state.checkSumPosition = GetPosition(GetStream(state.writer));
			WriteUInt32(state.writer, this.Flags);
			SubscribeHandler(state.context, new EventHandler(state.OnChecksumCompleted));
			if (e != null)
			{
				// The sub-task is created with weight 1.0 and is disposed in the finally block
				// even if the field write or Close throws.
				IProgressMonitor progressMonitor = (IProgressMonitor)CreateSubMonitor(e, 1.0);
				try
				{
					blockWriter.WriteField((FieldKind)this.RootObject, state.context, progressMonitor);
					CloseChunk(blockWriter);
				}
				finally
				{
					if (progressMonitor != null)
					{
						DisposeObject(progressMonitor);
					}
				}
				// Returning here stops the root object from also being written by the monitor-free
				// path below.
				return;
			}
			blockWriter.WriteField((FieldKind)this.RootObject, state.context);
			CloseChunk(blockWriter);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetStream(object a)
		{
			return ((global::System.IO.BinaryWriter)a).BaseStream;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static long GetPosition(object a)
		{
			return ((global::System.IO.Stream)a).Position;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteBytes(object a, object b)
		{
			((global::System.IO.BinaryWriter)a).Write((byte[])b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteUInt32(object a, uint b)
		{
			((global::System.IO.BinaryWriter)a).Write(b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteInt32(object a, int b)
		{
			((global::System.IO.BinaryWriter)a).Write(b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SubscribeHandler(object a, object b)
		{
			((SerializationContext)a).AddFinishedHandler((global::System.EventHandler)b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateSubMonitor(object a, double b)
		{
			return ((IProgressMonitor)a).CreateSubTask(b);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseChunk(object a)
		{
			((BlockWriter)a).Close();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object a)
		{
			((IDisposable)a).Dispose();
		}

		private sealed class BlockState
		{
			public global::System.IO.BinaryWriter writer;
			public long sizePosition;
			public SerializationContext context;
			public long checkSumPosition;

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void OnSizeCompleted(object sender, EventArgs e)
			{
				SetPosition(GetStream(writer), sizePosition);
				// Convert.ToInt32 throws OverflowException if the size is outside the int range,
				// for example 3000000000.
				WriteInt32(writer, ConvertToInt32(GetContextSize(context)));
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void OnChecksumCompleted(object sender, EventArgs e)
			{
				SetPosition(GetStream(writer), checkSumPosition);
				// After this the stream stays just past the checksum slot; the handler does not
				// move it back to the end.
				WriteInt32(writer, ConvertUInt32ToInt32(GetContextChecksum(context)));
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetStream(object a)
			{
				return ((global::System.IO.BinaryWriter)a).BaseStream;
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetPosition(object a, long b)
			{
				((global::System.IO.Stream)a).Position = b;
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static long GetContextSize(object a)
			{
				return ((SerializationContext)a).GetSize();
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ConvertToInt32(long a)
			{
				return Convert.ToInt32(a);
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void WriteInt32(object a, int b)
			{
				((global::System.IO.BinaryWriter)a).Write(b);
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static uint GetContextChecksum(object a)
			{
				return ((SerializationContext)a).GetChecksum();
			}

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ConvertUInt32ToInt32(uint a)
			{
				// Bit reinterpretation with no overflow check, for example 4000000000 becomes
				// -294967296, so BinaryWriter writes the same four bytes the uint would have.
				return unchecked((int)a);
			}
		}
	}
}
