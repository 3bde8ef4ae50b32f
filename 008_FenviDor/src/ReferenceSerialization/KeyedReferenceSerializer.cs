/*
 * Writes the base output, then Key, then a 4-byte placeholder. Flushing writes the referenced
 * object after it and back-fills the placeholder with that object's offset.
 */
using System.IO;
using DeferredWriting;

namespace ReferenceSerialization
{
    /// <summary>
    ///     Zapisuje klucz i odroczoną referencję do obiektu.
    /// </summary>
    internal class KeyedReferenceSerializer : SerializableBase
    {
        public uint Key;
        public object Reference;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            var deferred = new DeferredWriter(writer, GetBasePosition());
            writer.Write(Key);
            // A null Reference leaves the placeholder as zero and queues nothing.
            deferred.QueueReference((SavableObject)Reference, context);
            deferred.FlushPending();
        }
    }
}
