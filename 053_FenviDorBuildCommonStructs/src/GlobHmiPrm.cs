/*
 * Writes three uint values inline after base.Write: _flag, _pid and _oemid.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class GlobHmiPrm : StructBase
    {
        public uint _flag;
        public uint _pid;
        public uint _oemid;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_pid);
            writer.Write(_oemid);
        }
    }
}
