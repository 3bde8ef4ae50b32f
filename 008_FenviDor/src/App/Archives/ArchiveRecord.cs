/*
 * Writes an archive record to a binary stream. The base class's data goes first. Then a
 * DeferredWriter, built on the same BinaryWriter with this record's key, receives the Header
 * reference. Length and Count are written directly as raw values, and the five object references
 * follow through the same DeferredWriter. FlushPending is called last.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using b6AqRmNVowR0IoC56Ff;
using jI2HGsN1bl1EILxlKnc;
using DeferredWriting;
using PSvYVW0BIXuGM6XARIZ;

namespace App.Archives {
    internal class ArchiveRecord : SerializableBase {
        public SavableObject Header;
        public UInt32 Length;
        public Int32 Count;
        public SavableObject First;
        public SavableObject Second;
        public SavableObject Third;
        public SavableObject Fourth;
        public SavableObject Fifth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter bw, SerializationContext fmtId) {
            base.Serialize(bw, fmtId);
            // Each call creates a new DeferredWriter, so no pending state carries over between
            // records, and it is created only after base.Serialize has finished writing.
            var serializeInfo = new DeferredWriter(bw, GetKey());
            serializeInfo.QueueReference(Header, fmtId);
            bw.Write(Length);
            bw.Write(Count);
            serializeInfo.QueueReference(First, fmtId);
            serializeInfo.QueueReference(Second, fmtId);
            serializeInfo.QueueReference(Third, fmtId);
            serializeInfo.QueueReference(Fourth, fmtId);
            serializeInfo.QueueReference(Fifth, fmtId);
            // FlushPending must stay after the last QueueReference so that all six references have
            // been handed to the writer before it runs.
            serializeInfo.FlushPending();
        }
    }
}
