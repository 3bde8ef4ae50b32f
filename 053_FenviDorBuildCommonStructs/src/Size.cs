/*
 * Serializes a size as two 2-byte shorts, width then height, after whatever base.Write emits.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Size : StructBase
    {
        public short _wd;
        public short _ht;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_wd);
            writer.Write(_ht);
        }
    }
}
