/*
 * Writes the base output and Version, then reserves a 4-byte offset slot. It then writes the
 * referenced object and patches the slot with its start position minus GetBasePosition().
 */
using System.IO;
using DeferredWriting;

namespace VersionedSerialization
{
    /// <summary>
    ///     Zapisuje wersję i odroczoną referencję do obiektu.
    /// </summary>
    internal class IndexedReferenceSerializer : SerializableBase
    {
        public uint Version;
        public object Reference;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            var deferred = new DeferredWriter(writer, GetBasePosition());
            writer.Write(Version);
            // A null Reference keeps a zero offset and writes no object.
            deferred.QueueReference((SavableObject)Reference, context);
            deferred.FlushPending();
        }
    }
}
