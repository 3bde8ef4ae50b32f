/*
 * Writes _flag and then the Id Guid inline after base.Write.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class MacInf : StructBase
    {
        public uint _flag;
        public Guid Id { get; set; }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(Id);
        }
    }
}
