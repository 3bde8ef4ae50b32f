/*
 * Defers nested struct data. Each AddReference writes a 4-byte zero slot inline, and
 * WriteReferences later appends each target and patches its slot with the target's offset from the
 * owning record's start.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Torvoto.Annotations;
using FenviDor.Asynchronous;

namespace FenviDor.Build.Common {
    public class RelativeReferenceWriter {

        private readonly BinaryWriter _writer;
        private readonly long _startPosition;
        /// <summary>
        /// Pairs each deferred write with the stream position of its slot, kept in call order.
        /// </summary>
        private readonly IList<Tuple<Action, long>> _references;

        public RelativeReferenceWriter([NotNull] BinaryWriter writer, long startPosition) {
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }
            _writer = writer;
            _startPosition = startPosition;
            _references = new List<Tuple<Action, long>>();
        }

        public void AddReference([CanBeNull] IStructBase reference, [NotNull] WriteContext context) {
            _writer.Write(0);
            // A null target leaves the slot at zero and records nothing.
            if (reference == null) {
                return;
            }
            _references.Add(new Tuple<Action, long>(() => reference.Write(_writer, context), _writer.BaseStream.Position-4));
        }

        /// <summary>
        /// The deferred call uses the three-argument Write. StructBase throws NotSupportedException
        /// there unless the target type overrides it.
        /// </summary>
        public void AddReference([CanBeNull] IStructBase reference, [NotNull] WriteContext context, [NotNull] IProgressMonitor progressMonitor) {
            _writer.Write(0);
            if (reference == null) {
                return;
            }
            _references.Add(new Tuple<Action, long>(() => reference.Write(_writer, context, progressMonitor), _writer.BaseStream.Position - 4));
        }

        public void AddReference(Action action) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }
            _writer.Write(0);
            _references.Add(new Tuple<Action, long>(action, _writer.BaseStream.Position - 4));
        }

        /// <summary>
        /// Each target is written in full, including its own references, before the next slot is
        /// patched. For example, a record at 100 with a slot at 108 and inline data ending at 112
        /// gets offset 12. Offsets beyond Int32 throw OverflowException.
        /// </summary>
        public void WriteReferences() {
            foreach (var reference in _references) {
                var uintPosition = _writer.GetPosition();
                _writer.BaseStream.Position = reference.Item2;

                _writer.Write(Convert.ToInt32(uintPosition - _startPosition));
                _writer.BaseStream.Position = uintPosition;

                reference.Item1();
            }
        }
    }
}
