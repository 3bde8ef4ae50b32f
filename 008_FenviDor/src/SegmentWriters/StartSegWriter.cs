/*
 * Serializes a start segment or a device-label start segment to a stream through a BinaryWriter.
 * Each public method forwards to a core method that wraps the stream, builds a WriteContext for
 * the segment and writer, and has the segment write itself, with or without a progress monitor.
 * After Write returns, the context is told writing finished, using a separate notification for
 * each segment kind. Disposing the BinaryWriter closes the caller's stream, so it is unusable
 * after any of these calls.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Asynchronous;
using System.IO;

namespace SegmentWriters
{
    internal static class StartSegWriter
    {
        /// <summary>
        /// StartSeg写入
        /// </summary>
        public static void WriteStartSeg([NotNull] StartSeg startSeg, object stream)
        {
            // The stream arrives as object and is cast here. A non-Stream argument throws
            // InvalidCastException; null passes the cast and then fails when the BinaryWriter is
            // created.
            WriteStartSegCore(startSeg, (Stream)stream, null);
        }

        /// <summary>
        /// StartSeg写入
        /// </summary>
        public static void WriteStartSegWithProgress([NotNull] StartSeg startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteStartSegCore(startSeg, stream, progressMonitor);
        }

        /// <summary>
        /// 启动段信息
        /// </summary>
        private static void WriteStartSegCore([NotNull] StartSeg startSeg, [NotNull] Stream stream, [CanBeNull] IProgressMonitor progressMonitor)
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                FenviDor.Build.Common.WriteContext writeContext = new FenviDor.Build.Common.WriteContext(startSeg, writer);
                // A null monitor selects the Write overload without progress reporting;
                // WriteStartSeg always takes this path.
                if (progressMonitor != null)
                {
                    startSeg.Write(writer, writeContext, progressMonitor);
                }
                else
                {
                    startSeg.Write(writer, writeContext);
                }
                // This runs only if Write returns normally; if Write throws, the notification is
                // skipped, but the using block still disposes the writer.
                writeContext.NotifyWriteCompleted();
            }
        }

        /// <summary>
        /// 设置器标签段 写入
        /// </summary>
        public static void WriteDeviceLabelStartSeg([NotNull] DeviceLabelStartSeg startSeg, [NotNull] Stream stream, [NotNull] IProgressMonitor progressMonitor)
        {
            WriteDeviceLabelStartSegCore(startSeg, stream, progressMonitor);
        }

        /// <summary>
        /// 设置器标签段 写入
        /// </summary>
        private static void WriteDeviceLabelStartSegCore([NotNull] DeviceLabelStartSeg startSeg, [NotNull] Stream stream, [CanBeNull] IProgressMonitor progressMonitor)
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                FenviDor.Build.Common.WriteContext writeContext = new FenviDor.Build.Common.WriteContext(startSeg, writer);
                if (progressMonitor != null)
                {
                    startSeg.Write(writer, writeContext, progressMonitor);
                }
                else
                {
                    startSeg.Write(writer, writeContext);
                }
                // Device-label segments use their own completion notification instead of
                // NotifyWriteCompleted.
                writeContext.NotifyDeviceLabelStartSegCompleted();
            }
        }
    }
}
