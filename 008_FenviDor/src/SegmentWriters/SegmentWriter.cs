/*
 * Writes start segments to a stream through a BinaryWriter. Each public entry forwards to a core
 * method that wraps the stream, builds a WriteContext over the segment and writer, and lets the
 * segment write itself. It then signals completion on the context. The plain path writes without
 * progress reporting, the progress path hands the monitor to the segment, and the device-label
 * path ends with its own notification.
 */
using System.IO;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;

namespace SegmentWriters
{
    internal static class SegmentWriter
    {
        public static void WriteSegment([NotNull] StartSeg startSeg, object stream)
        {
            // The object argument is cast to Stream, so passing any other type throws
            // InvalidCastException here.
            WriteSegmentCore(startSeg, (Stream)stream, null);
        }

        public static void WriteSegmentWithProgress([NotNull] StartSeg startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteSegmentCore(startSeg, stream, progressMonitor);
        }

        private static void WriteSegmentCore([NotNull] StartSeg startSeg, [NotNull] Stream stream, [CanBeNull] IProgressMonitor progressMonitor)
        {
            var bw = new BinaryWriter(stream);
            // Disposing the BinaryWriter also closes the caller's stream, so the stream cannot be
            // reused after this returns.
            using (bw)
            {
                var context = new WriteContext(startSeg, bw);

                if (progressMonitor != null)
                {
                    startSeg.Write(bw, context, progressMonitor);
                }
                else
                {
                    startSeg.Write(bw, context);
                }

                // Runs only after Write returns normally; an exception skips the notification but
                // the using block still disposes the writer.
                context.NotifyWriteCompleted();
            }
        }
        /// <summary>
        /// 单板机标签重排入口
        /// </summary>
        public static void WriteDeviceLabelSegment([NotNull] DeviceLabelStartSeg startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteDeviceLabelSegmentCore(startSeg, stream, progressMonitor);
        }
        private static void WriteDeviceLabelSegmentCore([NotNull] DeviceLabelStartSeg startSeg, [NotNull] Stream stream, [CanBeNull] IProgressMonitor progressMonitor)
        {
            var bw = new BinaryWriter(stream);
            using (bw)
            {
                var context = new WriteContext(startSeg, bw);

                if (progressMonitor != null)
                {
                    startSeg.Write(bw, context);
                }
                else
                {
                    startSeg.Write(bw, context);
                }

                // Device-label writes finish with this notification instead of
                // NotifyWriteCompleted.
                context.NotifyDeviceLabelStartSegCompleted();
            }
        }
    }
}
