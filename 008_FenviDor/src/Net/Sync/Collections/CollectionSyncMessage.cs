namespace Net.Sync.Collections
{
    using System.Collections.Generic;

    /// <summary>
    /// Writes a collection message as base data, scalar fields, two item lists, then fourteen
    /// object references.
    /// </summary>
    internal class CollectionSyncMessage : global::SerializableNode
    {
        public uint Version;

        private IList<global::FontEntry> primaryItems;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<global::FontEntry> PrimaryItems() {
            return this.primaryItems;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetPrimaryItems(IList<global::FontEntry> value) {
            this.primaryItems = value;
        }

        public object Collection;

        public uint Minimum;

        public uint Maximum;

        public uint Total;

        private IList<global::FontEntry> secondaryItems;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<global::FontEntry> SecondaryItems() {
            return this.secondaryItems;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetSecondaryItems(IList<global::FontEntry> value) {
            this.secondaryItems = value;
        }

        public object Name;
            public object Title;
            public object Owner;
            public object Key;
            public object Tag;
            public object Group;
            public object Label;
            public object Value;
            public object Hint;
            public object Mark;
            public object Token;
            public object Stamp;
            public object Badge;
            public object Trail;
        /// <summary>
        /// Store the object based on the parameter provided.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Write4(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter)
        {
            base.W3YsdGsNOS(process, formatter);

            var info = new global::BinaryObjectWriter(process, this.KHSen6wNm2());

            // Scalar fields must come before the lists and references, matching the order the
            // stream is read back.
            WriteFields(process, formatter);
            WriteProperties(process, formatter, info);
            // Flushes only after both item lists and all references are written.
            info.iUne99itdr();
        }

        /// <summary>
        /// Write the value of each field to the stream.
        /// </summary>
        private void WriteFields(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter)
        {
            // Version, Collection, Minimum, Maximum and Total are written in this fixed order,
            // each uint as four bytes.
            process.Write(this.Version);
            global::FieldWriter.IMcNpsRGgk(process, this.Collection, formatter);
            process.Write(this.Minimum);
            process.Write(this.Maximum);
            process.Write(this.Total);
        }

        private void WriteProperties(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter, global::BinaryObjectWriter info)
        {
			// The item list is handed to the object writer as a deferred block rather than written
			// inline.
			info.xeRel2LY8y(() =>
			{
				// A null PrimaryItems list makes the foreach throw NullReferenceException; an
				// empty list writes no entries.
				foreach (var entry in this.PrimaryItems())
					global::FieldWriter.IMcNpsRGgk(process, entry, formatter);
			});
			// Secondary items follow primary items, so the two lists must keep this order.
			info.xeRel2LY8y(() =>
			{
				foreach (var entry in this.SecondaryItems())
					global::FieldWriter.IMcNpsRGgk(process, entry, formatter);
			});
            // Every reference below is cast to ObjectReference; a non-null value of another type
            // throws InvalidCastException.
            info.jtYNz3dA6t((global::ObjectReference)this.Name, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Title, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Owner, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Key, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Tag, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Group, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Label, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Value, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Hint, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Mark, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Token, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Stamp, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Badge, formatter);
            info.jtYNz3dA6t((global::ObjectReference)this.Trail, formatter);
        }
        }
}
