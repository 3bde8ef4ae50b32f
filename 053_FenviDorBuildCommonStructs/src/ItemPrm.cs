/*
 * Writes the flag, _offset and _len inline after base.Write. It then registers chnPrm, _name and
 * _var as references relative to StartWritePosition, in that order, before WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ItemPrm : StructBase
    {
        public uint _flag;
        public int _offset;
        public int _len;
        public LstChnPrm chnPrm;
        public TStr _name;
        public Var _var;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_offset);
            writer.Write(_len);
            refWriter.AddReference(chnPrm, context);
            refWriter.AddReference(_name, context);
            refWriter.AddReference(_var, context);
            refWriter.WriteReferences();
        }
    }
}
