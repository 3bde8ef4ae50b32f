/*
 * Writes the base data followed by a single 32-bit flag, with nothing sent through a reference
 * writer.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TRotate : StructBase
    {
        public uint _flag;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
        }
    }
}
