/*
 * Writes a record section as a fixed header followed by a payload. WriteSection checks its
 * arguments and notes the stream start for a ChunkWriter. It then writes Data, Header, Flags and
 * Trailer in that order, saving where the Flags and Trailer values sit. It registers two
 * WriterState handlers on the SerializationContext; these seek back to those saved offsets and
 * overwrite them with the context's length and checksum. The Content payload then goes through the
 * ChunkWriter, with or without a progress sub-task, and Finish is called on it afterwards.
 */
namespace ChecksummedSections {
	partial class ChecksummedSection : zcBYrujOQjBgLJuqIwo.RecordBase
	{
		/// <summary>
		/// Written first as raw bytes, so it must hold a byte array; a null value makes
		/// BinaryWriter.Write throw ArgumentNullException.
		/// </summary>
		public object Data;
		public uint Header;
		/// <summary>
		/// Occupies the slot that OnSizeWritten overwrites with the context length, so the value
		/// written here is replaced whenever that handler runs.
		/// </summary>
		public int Flags;
		/// <summary>
		/// Occupies the slot that OnChecksumWritten overwrites with the context checksum.
		/// </summary>
		public uint Trailer;
		/// <summary>
		/// Cast to PayloadKind.Payload before writing, so any other type fails with
		/// InvalidCastException.
		/// </summary>
		public object Content;
		
		public override void WriteContent(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context, FenviDor.Asynchronous.IProgressMonitor monitor) {
			WriteSection(writer, context, monitor);
		}
		/// <summary>
		/// Same as the overload above but with no progress monitor, so the payload is written
		/// without a sub-task.
		/// </summary>
		public override void WriteContent(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context) {
			WriteSection(writer, context, null);
		}
		private void WriteSection(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context, FenviDor.Asynchronous.IProgressMonitor monitor) {
			WriterState state = new WriterState();
			long start = 0;
			BbD1SQjKbwGqXQxbaqC.ChunkWriter chunk = null;
			FenviDor.Asynchronous.IProgressMonitor subMonitor = null;
			
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			
			if (context == null) {
				throw new System.ArgumentNullException("context");
			}
			
			state.writer = writer;
			state.context = context;
			// Taken before any byte is written, so the ChunkWriter receives the offset where this
			// section begins.
			start = GetPosition(GetStream(state.writer));
			chunk = new BbD1SQjKbwGqXQxbaqC.ChunkWriter(state.writer, start);
			WriteBytes(state.writer, Data);
			WriteUInt32(state.writer, Header);
			// Saved before Flags is written, so it points at the four Flags bytes.
			state.sizePosition = GetPosition(GetStream(state.writer));
			WriteInt32(state.writer, Flags);
			// Only registers the handler here; nothing at sizePosition changes until it is
			// invoked.
			AddEventHandler(state.context, new System.EventHandler(state.OnSizeWritten));
			state.checkSumPosition = GetPosition(GetStream(state.writer));
			WriteUInt32(state.writer, Trailer);
			AddEventHandler(state.context, new System.EventHandler(state.OnChecksumWritten));
			
			// Without a monitor the payload is written by MisEGFg5D8 and no sub-task is created.
			if (monitor == null)
			{
				chunk.MisEGFg5D8((PayloadKind.Payload)Content, state.context);
				Finish(chunk);
				return;
			}
			
			// One unit of the caller's work is handed to the payload write; the finally block
			// disposes this sub-task even if writing or Finish throws.
			subMonitor = (FenviDor.Asynchronous.IProgressMonitor)CreateSubTask2(monitor, 1d);
			
			try
			{
				chunk.X1sECZQa7X((PayloadKind.Payload)Content, state.context, subMonitor);
				Finish(chunk);
			}
			finally
			{
				if (!(subMonitor == null))
				{
					DisposeMonitor(subMonitor);
				}
			}
		}
		static object GetStream(object writer) { return ((System.IO.BinaryWriter)writer).BaseStream; }
		static long GetPosition(object stream) { return ((System.IO.Stream)stream).Position; }
		static void WriteBytes(object writer, object bytes) { ((System.IO.BinaryWriter)writer).Write((byte[])bytes); }
		static void WriteUInt32(object writer, uint value) { ((System.IO.BinaryWriter)writer).Write(value); }
		static void WriteInt32(object writer, int value) { ((System.IO.BinaryWriter)writer).Write(value); }
		static void AddEventHandler(object context, object handler) { ((euxGbxjSDe0nqWD6M2s.SerializationContext)context).h3Ni15LeAf((System.EventHandler)handler); }
		static object CreateSubTask2(object monitor, double work) { return ((FenviDor.Asynchronous.IProgressMonitor)monitor).CreateSubTask(work); }
		static void Finish(object chunk) { ((BbD1SQjKbwGqXQxbaqC.ChunkWriter)chunk).vFjEcwcIgh(); }
		static void DisposeMonitor(object monitor) { ((System.IDisposable)monitor).Dispose(); }
		
		static void InitializeStatics() { Bootstrap.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
		static ChecksummedSection() { InitializeStatics(); }
		
		/// <summary>
		/// Holds the writer, the context and the two saved offsets, so the handlers registered on
		/// the context can still reach them after WriteSection has moved past those offsets.
		/// </summary>
		class WriterState
		{
		public System.IO.BinaryWriter writer;
		public long sizePosition;
		public euxGbxjSDe0nqWD6M2s.SerializationContext context;
		public long checkSumPosition;
			/// <summary>
			/// Seeks to the Flags slot and replaces it with the context's length as a little-endian
			/// Int32.
			/// </summary>
			public void OnSizeWritten(object sender, System.EventArgs e) {
				SetPosition(GetStream(writer), sizePosition);
				// Convert.ToInt32 throws OverflowException for a length outside the Int32 range,
				// for example 3000000000, rather than writing a truncated value.
				WriteInt32(writer, ConvertLengthToInt32(GetContextLength(context)));
			}
			/// <summary>
			/// Seeks to the Trailer slot and replaces it with the context's checksum.
			/// </summary>
			public void OnChecksumWritten(object sender, System.EventArgs e) {
				SetPosition(GetStream(writer), checkSumPosition);
				// A checksum above int.MaxValue, for example 0x80000000, is written with its bits
				// unchanged.
				WriteInt32(writer, ConvertChecksumToInt32(GetContextChecksum(context)));
			}
			
			static object GetStream(object writer) { return ((System.IO.BinaryWriter)writer).BaseStream; }
			static void SetPosition(object stream, long position) { ((System.IO.Stream)stream).Position = position; }
			static long GetContextLength(object context) { return ((euxGbxjSDe0nqWD6M2s.SerializationContext)context).eVYi95fIw7(); }
			static int ConvertLengthToInt32(long value) { return System.Convert.ToInt32(value); }
			static void WriteInt32(object writer, int value) { ((System.IO.BinaryWriter)writer).Write(value); }
			static uint GetContextChecksum(object context) { return ((euxGbxjSDe0nqWD6M2s.SerializationContext)context).quMiNe5gBX(); }
			static int ConvertChecksumToInt32(uint value) { return unchecked((int)value); }
			
			static void InitializeSection() { AppRuntime.Bootstrap.wtpwAhpzcuI7p(); }
			static void InitializeStatics() { Bootstrap.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
			static WriterState() { InitializeStatics(); }
			
			public WriterState() {
				InitializeSection();
				FLyJBNuuPXx6uLMnO5de(this);
			}
		}
	}
}
