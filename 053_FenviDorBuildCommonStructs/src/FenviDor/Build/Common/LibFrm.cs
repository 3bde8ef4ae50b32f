/*
 * Writes a library as a count, every item's 32-bit id back to back, then one slot for each item.
 * With two items, the first item is written at offset 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Build.Common {
    [Serializable]
    public abstract partial class LibFrm<T> : StructBase where T : StructBase {

        public IList<LibFrmItem<T>> Items { get; private set; }

        protected LibFrm() {
            this.Items = new List<LibFrmItem<T>>();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(Convert.ToUInt32(Items.Count));
            foreach (var reference in Items) {
                writer.Write(reference.Id);
            }
            foreach (var reference in Items) {
                // LibFrmItem rejects null items, so every slot here receives an offset.
                refWriter.AddReference(reference.Item, context);
            }
            refWriter.WriteReferences();
        }
    }
}
