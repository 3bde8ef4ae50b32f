/*
 * Serializes a recipe segment as a single 4-byte flag after base.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class RcpSeg : StructBase
    {
        public uint _flag;


        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);

        }
    }
}
