/*
 * Writes the flag, _nLangs and _iLang inline after base.Write.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class LangSeg : StructBase
    {
        public uint _flag;
        public ushort _nLangs;
        public ushort _iLang;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            // The position is taken after base.Write and before the flag, and stored in the
            // context for later use.
            context.SetLanaguageStartPosition(writer.GetPosition());
            writer.Write(_flag);
            writer.Write(_nLangs);
            writer.Write(_iLang);
        }
    }
}
