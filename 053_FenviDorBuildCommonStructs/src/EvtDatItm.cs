/*
 * Writes three plain values inline after base.Write: _flag, the signed _offs and _id. No
 * references are involved.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtDatItm : StructBase
    {
        public uint _flag;
        public int _offs;
        public uint _id;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_offs);
            writer.Write(_id);
        }
    }
}
