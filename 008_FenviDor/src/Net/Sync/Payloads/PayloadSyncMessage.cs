namespace Net.Sync.Payloads
{
    /// <summary>
    /// Writes a payload message as base data, header and footer references with their sizes, then
    /// its child elements.
    /// </summary>
    internal class PayloadSyncMessage : global::SerializableNode
    {
        public object Header;

        public uint Size;

        public object Footer;

        public uint Length;

        public object Elements;

        /// <summary>
        /// Store the object based on the parameter provided.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Write3(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter)
        {
            base.W3YsdGsNOS(process, formatter);

            var info = new global::BinaryObjectWriter(process, this.KHSen6wNm2());

            // Header, Size, Footer and Length are interleaved references and uints; their order
            // defines the layout.
            WriteFields(process, formatter, info);
            WriteProperties(process, formatter, info);
            // Flushes only after the elements block has been handed over.
            info.iUne99itdr();
        }

        /// <summary>
        /// Write the value of each field to the stream.
        /// </summary>
        private void WriteFields(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter, global::BinaryObjectWriter info)
        {
            info.jtYNz3dA6t((global::ObjectReference)this.Header, formatter);
            process.Write(this.Size);
            info.jtYNz3dA6t((global::ObjectReference)this.Footer, formatter);
            process.Write(this.Length);
        }

        private void WriteProperties(global::System.IO.BinaryWriter process, global::SegmentSerialization.StreamSegmentWriter formatter, global::BinaryObjectWriter info)
        {
			info.xeRel2LY8y(() =>
			{
				// Elements must hold a ChildNode array; any other non-null type throws
				// InvalidCastException, and null makes the foreach throw.
				foreach (var entry in (global::ChildNode[])this.Elements)
					global::FieldWriter.IMcNpsRGgk(process, entry, formatter);
			});
        }
        }
}
