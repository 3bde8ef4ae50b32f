namespace Net.Sync.Messages
{
    /// <summary>
    /// Writes the message as base data, then its numeric revision, then three plain values and four
    /// object references, then flushes the shared object writer.
    /// </summary>
    internal class SyncMessage : global::SerializableNode
    {
        public uint Revision;

        /// <summary>
        /// Store the object based on the parameter provided.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Write2(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter)
        {
            // The base part is written first, so a reader must consume it before this type's own
            // fields.
            base.W3YsdGsNOS(process, formatter);

            var info = new global::BinaryObjectWriter(process, this.KHSen6wNm2());
 
            WriteFields(process);
            WriteProperties(process, formatter, info);
            // Flushes the object writer only after every reference has been handed to it.
            info.iUne99itdr();
        }

        /// <summary>
        /// Write the value of each field to the stream.
        /// </summary>
        private void WriteFields(global::System.IO.BinaryWriter process)
        {
            process.Write(this.Revision);
        }

        private void WriteProperties(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter, global::BinaryObjectWriter info)
        {
            // The order Key, Title, Owner, then the four references fixes the stream layout;
            // reordering breaks readers.
            global::FieldWriter.IMcNpsRGgk(process, Key, formatter);
            global::FieldWriter.IMcNpsRGgk(process, Title, formatter);
            global::FieldWriter.IMcNpsRGgk(process, Owner, formatter);
                // Each cast throws InvalidCastException if the field holds a non-null value that
                // is not an ObjectReference.
                info.jtYNz3dA6t((global::ObjectReference)Primary, formatter);
                info.jtYNz3dA6t((global::ObjectReference)Secondary, formatter);
                info.jtYNz3dA6t((global::ObjectReference)Tertiary, formatter);
                info.jtYNz3dA6t((global::ObjectReference)Extra, formatter);
        }

        public object Key;
            public object Title;
            public object Owner;
            public object Primary;
            public object Secondary;
            public object Tertiary;
            public object Extra;
        }
}
