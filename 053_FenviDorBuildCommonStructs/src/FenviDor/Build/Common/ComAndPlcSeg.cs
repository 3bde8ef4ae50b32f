/*
 * Writes a segment as a 32-bit count, one offset slot for each reference, then the references in
 * list order. With three entries, the first is written at offset 16.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Build.Common {
    public abstract partial class ComAndPlcSeg<T>:StructBase where T : StructBase {

        /// <summary>
        /// A null entry leaves a zero slot and writes nothing.
        /// </summary>
        public IList<T> References { get; private set; }

        protected ComAndPlcSeg() {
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
