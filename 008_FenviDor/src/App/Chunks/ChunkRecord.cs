/*
 * Writes a chunk record in the same way as the other record types. The base data comes first. The
 * Header reference goes through a DeferredWriter keyed by GetKey(). Length, Checksum and Count
 * follow as raw values, four bytes each. The Body and Footer references come next, and
 * FlushPending is called last.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using b6AqRmNVowR0IoC56Ff;
using jI2HGsN1bl1EILxlKnc;
using DeferredWriting;
using PSvYVW0BIXuGM6XARIZ;

namespace App.Chunks {
    internal class ChunkRecord : SerializableBase {
        public SavableObject Header;
        public UInt32 Length;
        public UInt32 Checksum;
        public Int32 Count;
        public SavableObject Body;
        public SavableObject Footer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter bw, SerializationContext fmtId) {
            base.Serialize(bw, fmtId);
            var serializeInfo = new DeferredWriter(bw, GetKey());
            serializeInfo.QueueReference(Header, fmtId);
            // The three direct writes add twelve bytes in the stream: two unsigned and one signed
            // 32-bit value, in this order.
            bw.Write(Length);
            bw.Write(Checksum);
            bw.Write(Count);
            serializeInfo.QueueReference(Body, fmtId);
            serializeInfo.QueueReference(Footer, fmtId);
            serializeInfo.FlushPending();
        }
    }
}
