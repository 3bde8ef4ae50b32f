/*
 * Writes the flag, _wd and _ht inline after base.Write. It then registers the component library
 * frame as a reference relative to StartWritePosition and calls WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class GStateItm : StructBase
    {
        public uint _flag;
        public ushort _wd;
        public ushort _ht;
        public TCmpLibFrm _gCmps;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_wd);
            writer.Write(_ht);
            refWriter.AddReference(_gCmps, context);
            refWriter.WriteReferences();
        }
    }
}
