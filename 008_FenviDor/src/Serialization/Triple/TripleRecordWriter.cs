using F85Pu5fCg0GuBiqdj7i;
using gdmbhkfV8xouJQLgVaj;
using J4DgY2fLiN6U8J6ipA8;
using System.IO;
using Ufu5x9KPb8GELQYkjry;

namespace Serialization.Triple
{
    internal class TripleRecordWriter : RecordBase
    {
        public uint HeaderVersion;
        public uint HeaderFlags;
        public uint HeaderLength;
        public ChildNode FirstChild;
        public ChildNode SecondChild;
        public ChildNode ThirdChild;


        /// <summary>
        /// Field order here is the on-disk layout; the three header values precede the children in
        /// the body.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);

            // The body writer is opened before the header values, so they count as part of the
            // sized body.
            var bodyStream = new ObjectWriter(writer, GetBodyStreamSize());
            writer.Write(HeaderVersion);
            writer.Write(HeaderFlags);
            writer.Write(HeaderLength);
            bodyStream.SerializeObject(FirstChild, context);
            bodyStream.SerializeObject(SecondChild, context);
            bodyStream.SerializeObject(ThirdChild, context);

            // Disposing closes the body once all three children are written; calling it earlier
            // would leave children outside the body.
            bodyStream.Dispose();

        }

    }

}
