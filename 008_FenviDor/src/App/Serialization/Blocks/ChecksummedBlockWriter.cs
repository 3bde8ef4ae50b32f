namespace App.Serialization.Blocks {
    using System;
    using System.IO;
    
    
    internal class ChecksummedBlockWriter : SerializerBase {
        
        public object Payload;
        
        public uint HeaderValue;
        
        public int Flags;
        
        public uint ChecksumValue;
        
        public object Content;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(System.IO.BinaryWriter writer, WriteContext context) {
            WriteCore(writer, context, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(System.IO.BinaryWriter writer, WriteContext context, FenviDor.Asynchronous.IProgressMonitor task) {
            WriteCore(writer, context, task);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteCore(System.IO.BinaryWriter writer, WriteContext context, FenviDor.Asynchronous.IProgressMonitor task) {
            // Captures writer and context so the completion callbacks registered below can seek
            // back and patch this block after the contents are written.
            ChecksummedBlockWriter.WriteState state = new ChecksummedBlockWriter.WriteState();
            // Set up the context
            state.writer = writer;
            state.context = context;
            // Both checks run before any byte is written, so a null argument leaves the stream
            // untouched.
            if ((state.writer == null)) {
                throw new System.ArgumentNullException("writer");
            }
            if ((state.context == null)) {
                throw new System.ArgumentNullException("context");
            }
            // The block's start offset, taken before the payload, is handed to the BlockWriter for
            // the contents that follow.
            long startPosition = GetPosition(GetBaseStream(state.writer));
            BlockWriter entryHandler = new BlockWriter(state.writer, startPosition);
            // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so a reader
            // must already know the payload length. A null Payload throws here.
            WriteBytes(state.writer, Payload);
            WriteUInt32(state.writer, HeaderValue);
            // The offset must be taken before Flags is written. For example, a block starting at
            // 100 with an 8-byte payload puts the header at 108, this slot at 112 and the checksum
            // slot at 116.
            state.sizePosition = GetPosition(GetBaseStream(state.writer));
            // Flags fills the 4-byte slot that OnSizeWritten later overwrites with the value from
            // the context. Changing this to a different width would shift the checksum slot.
            WriteInt32(state.writer, Flags);
            // Registered after the position is saved, so the callback patches exactly the slot
            // just written.
            AddCompletedHandler(state.context, new System.EventHandler(state.OnSizeWritten));
            // Taken only after Flags, so it always lies 4 bytes past sizePosition.
            state.checkSumPosition = GetPosition(GetBaseStream(state.writer));
            // ChecksumValue is a placeholder that OnChecksumWritten later overwrites.
            WriteUInt32(state.writer, ChecksumValue);
            AddCompletedHandler(state.context, new System.EventHandler(state.OnChecksumWritten));
            // Without a progress monitor the contents are written synchronously and the block is
            // finished at once.
            if ((task == null)) {
                entryHandler.iLjrEhEkyX(((FieldKind)(Content)), state.context);
                FinishBlock(entryHandler);
                return;
            }
            // The whole parent range (1.0) goes to one sub-task. It is disposed in the finally
            // block even if writing the contents throws.
            FenviDor.Asynchronous.IProgressMonitor subTask = ((FenviDor.Asynchronous.IProgressMonitor)(CreateSubMonitor(task, 1.0)));
            try {
                entryHandler.r5YrBrlPGu(((FieldKind)(Content)), state.context, subTask);
                // The block is finished only when the contents are written without an exception.
                // On failure the sub-task is still disposed, but the block is left unfinished.
                FinishBlock(entryHandler);
            }
            finally {
                if ((subTask != null)) {
                    DisposeObject(subTask);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object a) {
            return ((System.IO.BinaryWriter)(a)).BaseStream;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetPosition(object a) {
            return ((System.IO.Stream)(a)).Position;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object a, object b) {
            ((System.IO.BinaryWriter)(a)).Write(((byte[])(b)));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object a, uint b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteInt32(object a, int b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddCompletedHandler(object a, object b) {
            ((WriteContext)(a)).d8KxQwdn5w(((System.EventHandler)(b)));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateSubMonitor(object a, double b) {
            return ((FenviDor.Asynchronous.IProgressMonitor)(a)).CreateSubTask(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FinishBlock(object a) {
            ((BlockWriter)(a)).HvRrhML2FS();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object a) {
            ((System.IDisposable)(a)).Dispose();
        }
        
        /// <summary>
        /// Holds what the two completion callbacks need. They run after WriteCore returns, so they
        /// cannot use its locals.
        /// </summary>
        private sealed class WriteState {
            
            /// <summary>
            /// Writer.
            /// </summary>
            public System.IO.BinaryWriter writer;
            
            /// <summary>
            /// Size position in the stream.
            /// </summary>
            public long sizePosition;
            
            /// <summary>
            /// The context.
            /// </summary>
            public WriteContext context;
            
            /// <summary>
            /// CheckSum position in the writer.
            /// </summary>
            public long checkSumPosition;
            
            /// <summary>
            /// Called when the length is updated.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void OnSizeWritten(object sender, System.EventArgs e) {
                // Seeks back into the already-written stream. The callback does not restore the
                // position, which afterwards sits 4 bytes past sizePosition, not at the end of the
                // stream.
                SetStreamPosition(GetStreamBaseStream(writer), sizePosition);
                // Convert.ToInt32 throws OverflowException when the value exceeds int.MaxValue, so
                // a value of 2 GiB or more cannot be patched into this slot.
                WriteInt32Value(writer, ConvertToInt(GetContextPosition(context)));
            }
            
            /// <summary>
            /// Called when the checksum is updated.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void OnChecksumWritten(object sender, System.EventArgs e) {
                // Like the size callback, this leaves the stream positioned just after the
                // checksum slot.
                SetStreamPosition(GetStreamBaseStream(writer), checkSumPosition);
                // A checksum of 0x80000000 or above is written with its bits unchanged. Both
                // callbacks need a stream that supports seeking.
                WriteInt32Value(writer, ConvertUIntToInt(GetContextChecksum(context)));
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetStreamBaseStream(object a) {
                return ((System.IO.BinaryWriter)(a)).BaseStream;
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object a, long b) {
                ((System.IO.Stream)(a)).Position = b;
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetContextPosition(object a) {
                return ((WriteContext)(a)).kYWrzPMZBT();
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ConvertToInt(long a) {
                return System.Convert.ToInt32(a);
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteInt32Value(object a, int b) {
                ((System.IO.BinaryWriter)(a)).Write(b);
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static uint GetContextChecksum(object a) {
                return ((WriteContext)(a)).wO6xjokvOu();
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ConvertUIntToInt(uint a) {
                return unchecked((int)a);
            }
        }
    }
}
