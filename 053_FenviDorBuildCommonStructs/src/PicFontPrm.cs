/*
 * Serializes a picture-font glyph record. Flag, width and height are written inline, then a
 * reference whose callback writes the raw Data bytes, then sixteen ushort Infos entries inline
 * before WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PicFontPrm : StructBase
    {
        public uint _flag;

        public ushort _wd; //宽度
        public ushort _ht; //高度
        public byte[] Data { get; set; } //数据  
        public ushort[] Infos { get; set; } //16*16结构数据   
        private readonly int InfosLength = 16;

        public PicFontPrm()
        {
            Infos = new ushort[InfosLength];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_wd);
            writer.Write(_ht);
            // Data goes through BinaryWriter.Write(byte[]), which adds no length prefix and throws
            // on null, so Data must be set.
            reference.AddReference(
                () => { writer.Write(Data); }
                );

            // Infos must hold exactly 16 entries, 32 bytes inline. A null or differently sized
            // array throws ArgumentException after the Data reference has been added.
            if (Infos == null || Infos.Length != InfosLength)
            {
                throw new ArgumentException("Infos");
            }

            foreach (var info in Infos)
            {
                writer.Write(info);
            }

            reference.WriteReferences();
        }
    }
}
