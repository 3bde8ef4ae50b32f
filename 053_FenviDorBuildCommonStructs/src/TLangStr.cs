/*
 * Writes a language string as its flag, a 16-bit character count, a registered block of UTF-16
 * code units and a trailing 32-bit flag, after normalizing line breaks.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TLangStr : StructBase
    {
        public ushort _flag;
        public string _str;
        public uint _flag2;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            // CRLF becomes LF before counting, so "a\r\nb" is written with length 3. A null _str
            // throws here, and Convert.ToUInt16 throws OverflowException above 65535 characters.
            var value = _str.Replace("\r\n", "\n");
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);

            writer.Write(Convert.ToUInt16(value.Length));

            referenceWriter.AddReference(() =>
            {
                foreach (var c in value)
                {
                    writer.Write((ushort)c);
                }
            });

            writer.Write(_flag2);


            referenceWriter.WriteReferences();
        }
    }
}
