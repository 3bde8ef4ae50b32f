/*
 * Writes a session record. Timestamp and the four 16-bit fields (Major, Minor, Revision, Build)
 * are written directly, twelve bytes in all. The Payload and Attachment references then go through
 * a DeferredWriter keyed by GetKey(), and FlushPending is called after both have been queued.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using b6AqRmNVowR0IoC56Ff;
using jI2HGsN1bl1EILxlKnc;
using DeferredWriting;
using PSvYVW0BIXuGM6XARIZ;

namespace App.Session {
    internal class SessionRecord : SerializableBase {
        public UInt32 Timestamp;
        public UInt16 Major;
        public UInt16 Minor;
        public UInt16 Revision;
        public UInt16 Build;
        public SavableObject Payload;
        public SavableObject Attachment;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter bw, SerializationContext fmtId) {
            base.Serialize(bw, fmtId);
            // The DeferredWriter is created before the raw writes but receives nothing until
            // Payload, so all twelve bytes of plain values are written ahead of either reference.
            var serializeInfo = new DeferredWriter(bw, GetKey());
            bw.Write(Timestamp);
            bw.Write(Major);
            bw.Write(Minor);
            bw.Write(Revision);
            bw.Write(Build);
            serializeInfo.QueueReference(Payload, fmtId);
            serializeInfo.QueueReference(Attachment, fmtId);
            serializeInfo.FlushPending();
        }
    }
}
