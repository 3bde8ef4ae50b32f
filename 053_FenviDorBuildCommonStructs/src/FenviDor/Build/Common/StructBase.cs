/*
 * Base for serialized records. Write writes no bytes itself; it checks its arguments and records
 * where the record starts, and derived writers use that position as the origin for their offsets.
 */
using System;
using System.IO;

using Torvoto.Annotations;
using FenviDor.Asynchronous;

namespace FenviDor.Build.Common {
    [Serializable]
    public partial class StructBase : IStructBase {

        public long StartWritePosition { get; set; }

        public virtual void Write([NotNull]BinaryWriter writer, [NotNull]WriteContext context) {
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            StartWritePosition = writer.BaseStream.Position;
        }

        /// <summary>
        /// Throws unless overridden, so progress-reporting writes work only for types that override
        /// this method.
        /// </summary>
        public virtual void Write(BinaryWriter writer, WriteContext context, IProgressMonitor progressMonitor) {
            throw new NotSupportedException();
        }
    }

}
