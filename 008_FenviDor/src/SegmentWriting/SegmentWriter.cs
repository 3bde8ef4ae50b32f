/*
 * Writes a segment record to a stream by wrapping it in a BinaryWriter and building a
 * SerializationContext from the start record and writer. The record then writes its own payload,
 * and the context is finished. BinHeader segments end with tJY1LSag0R and can report to a progress
 * monitor. BinTagData segments end with Crw1FXdmtA. The writer is disposed in a finally block,
 * which also closes the stream passed in.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using qiWh9jHr86rYAsBO8jt;
using qk7imo4BvyP3i4MFtjt;
using sp8BeMbBmESIlEPWhwY;
using zojtBBHaPhd3UP72mMc;

namespace SegmentWriting
{
    internal static class SegmentWriter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSegment([NotNull] BinHeader startSeg, object stream)
        {
            // The stream arrives as object; a non-Stream argument throws InvalidCastException here
            // before anything is written. Passing null as the monitor selects the plain write
            // path.
            WriteSegmentCore(startSeg, (Stream)stream, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSegmentWithProgress([NotNull] BinHeader startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteSegmentCore(startSeg, stream, progressMonitor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteSegmentCore(
            [NotNull] BinHeader startSeg,
            [NotNull] Stream stream,
            [CanBeNull] IProgressMonitor progressMonitor
        )
        {
            var writer = new BinaryWriter(stream);
            try
            {
                var ctx = new SerializationContext(startSeg, writer);
                // A null monitor picks the two-argument WritePayload; otherwise the three-argument
                // overload receives the monitor.
                if (progressMonitor == null)
                    InvokePayloadWrite(startSeg, writer, ctx);
                else
                    InvokePayloadWriteWithProgress(startSeg, writer, ctx, progressMonitor);

                // Reached only if the payload write returns normally; an exception skips finishing
                // the context but still disposes the writer.
                CompleteWriteContext(ctx);
            }
            finally
            {
                if (writer != null)
                    DisposeWriter(writer);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSegmentFromSource([NotNull] BinTagData startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteSegmentFromSourceCore(startSeg, stream, progressMonitor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteSegmentFromSourceCore(
            [NotNull] BinTagData startSeg,
            [NotNull] Stream stream,
            [CanBeNull] IProgressMonitor progressMonitor)
        {
            var writer = new BinaryWriter(stream);
            try
            {
                var ctx = new SerializationContext(startSeg, writer);
                // This path writes the payload through the two-argument overload, so no progress
                // is reported during it.
                InvokePayloadWrite(startSeg, writer, ctx);
                // Ends with Crw1FXdmtA rather than the tJY1LSag0R used for BinHeader segments.
                FinishWriteContext(ctx);
            }
            finally
            {
                if (writer != null)
                    DisposeWriter(writer);
            }
        }

        /// <summary>
        /// WritePayload is virtual, so the subclass override runs; the payload classes each call
        /// base.WritePayload before their own fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokePayloadWrite(object record, object writer, object context)
        {
            ((RecordBase)record).WritePayload((BinaryWriter)writer, (SerializationContext)context);
        }

        /// <summary>
        /// Wrong argument types throw InvalidCastException at these casts before any bytes are
        /// written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokePayloadWriteWithProgress(object record, object writer, object context, object progressMonitor)
        {
            ((RecordBase)record).WritePayload(
                (BinaryWriter)writer,
                (SerializationContext)context,
                (IProgressMonitor)progressMonitor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CompleteWriteContext(object context)
        {
            ((SerializationContext)context).tJY1LSag0R();
        }

        /// <summary>
        /// Disposing the BinaryWriter flushes it and closes the stream it wraps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeWriter(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FinishWriteContext(object context)
        {
            ((SerializationContext)context).Crw1FXdmtA();
        }
    }
}
