/*
 * Writes the base record, then the item count as a 32-bit value straight to the writer, then each
 * item through one ChunkWriter, and calls ExecuteCommand once after the last item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PayloadKind;

namespace ListSerializers
{
    internal abstract class ListSerializer<T> : RecordBase where T : RecordBase
    {
        private IList<T> items;

        public IList<T> GetItems()
        {
            return items;
        }

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);

            ChunkWriter subWriter = new ChunkWriter(writer, IsBigEndian());
            writer.Write(Convert.ToUInt32(GetItems().Count));

            foreach (T dto in GetItems())
            {
                // Each item is cast through object to Payload, so an item that is not a Payload
                // throws InvalidCastException.
                subWriter.Serialize((Payload)(object)dto, context);
            }

            subWriter.ExecuteCommand();
        }
    }
}
