/*
 * Writes an extended header as fixed-size little-endian fields after the base class's data. It
 * uses no object references and no deferred writer. The direct writes total 24 bytes: 4 for
 * Checksum, 2 each for Width, Depth and Layer, 1 each for Kind and Mode, 2 each for Count and
 * Offset, 4 for Stamp, then 2 each for Tag and Extra.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using b6AqRmNVowR0IoC56Ff;
using jI2HGsN1bl1EILxlKnc;

namespace App.Headers {
    internal class ExtendedHeader : SerializableBase {
        public UInt32 Checksum;
        private UInt16 width;
        public UInt16 Depth;
        public UInt16 Layer;
        public byte Kind;
        public byte Mode;
        public UInt16 Count;
        public UInt16 Offset;
        public UInt32 Stamp;
        public UInt16 Tag;
        public UInt16 Extra;

        /// <summary>
        /// Width is the only field behind a property, and both its getter and setter pass straight
        /// through to the private backing field.
        /// </summary>
        public UInt16 Width {
            get { return width; }
            set { width = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter bw, SerializationContext fmtId) {
            base.Serialize(bw, fmtId);
            bw.Write(Checksum);
            // Width is read through its property, which returns the backing field unchanged, so
            // this writes two bytes like the other UInt16 fields.
            bw.Write(Width);
            bw.Write(Depth);
            bw.Write(Layer);
            bw.Write(Kind);
            bw.Write(Mode);
            bw.Write(Count);
            bw.Write(Offset);
            bw.Write(Stamp);
            bw.Write(Tag);
            bw.Write(Extra);
        }
    }
}
