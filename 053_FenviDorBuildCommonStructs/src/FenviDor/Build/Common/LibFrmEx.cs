/*
 * Writes an extended library as a count, _idSz, each item's id structure inline, then one slot for
 * each item. The items are appended in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Build.Common
{
    public abstract partial class LibFrmEx<T, TIdEx> : StructBase where T : StructBase where TIdEx : StructBase {

        public IList<LibFrmExItem<T, TIdEx>> Items { get; private set; }

        /// <summary>
        /// Written unchanged after the count; this class never assigns it.
        /// </summary>
        protected uint _idSz;

        protected LibFrmEx() {
            this.Items = new List<LibFrmExItem<T, TIdEx>>();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(Convert.ToUInt32(Items.Count));
            writer.Write(_idSz);
            foreach (var reference in Items) {
                // The ids are written inline, so the slot block starts only after all of them, and
                // its position depends on their sizes.
                writer.Write(reference.Id, context);
            }
            foreach (var reference in Items) {
                refWriter.AddReference(reference.Item, context);
            }
            refWriter.WriteReferences();
        }
    }

    public partial class LibFrmExItem<T, U> where T : StructBase where U : StructBase {
        
        /// <summary>
        /// Both parts are required, so Write never meets a null id or item. Neither part can change
        /// after construction.
        /// </summary>
        public LibFrmExItem(T item, U id) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            if (id == null) {
                throw new ArgumentNullException("id");
            }
            Item = item;
            Id = id;
        }

        public T Item { get; private set; }
        public U Id { get; private set; }
    }
}
