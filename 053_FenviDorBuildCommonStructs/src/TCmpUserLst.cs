/*
 * Serializes a user list as a reference to its base list, followed by the user flag and _pop
 * written inline as 32-bit values, with the reference completed by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpUserLst : StructBase
    {
        public TCmpList _lst;
        public uint _userFlg;
        public uint _pop;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            referenceWriter.AddReference(_lst, context);
            writer.Write(_userFlg);
            writer.Write(_pop);

            referenceWriter.WriteReferences();
        }
    }
}
