/*
 * Writes a list as a 32-bit count of References, null entries included, and one slot per entry.
 * Each non-null entry is then written in order after the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Build.Common {
    [Serializable]
    public abstract partial class ReferenceList<T> : StructBase where T : StructBase {

        /// <summary>
        /// Entries can be added to the list, but the list itself cannot be replaced. A null entry
        /// keeps a zero slot.
        /// </summary>
        public IList<T> References { get; private set; }

        protected ReferenceList() {
            References = new List<T>();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(Convert.ToUInt32(References.Count));
            foreach (var reference in References) {
                refWriter.AddReference(reference, context);
            }
            refWriter.WriteReferences();
        }

    }
}
