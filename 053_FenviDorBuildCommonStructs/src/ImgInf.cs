/*
 * Writes _flag, _id and the signed _iState inline after base.Write.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ImgInf : StructBase
    {
        public uint _flag;
        public uint _id;
        public int _iState;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_id);
            writer.Write(_iState);
        }
    }
}
