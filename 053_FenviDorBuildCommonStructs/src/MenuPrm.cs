/*
 * Serializes a menu parameter record. After base.Write it writes three integer fields and two
 * embedded structures inline, then hands four Var fields to a RelativeReferenceWriter, and the
 * closing WriteReferences call emits them.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class MenuPrm:StructBase
    {
        public uint _flag;
        public ushort _iData;
        public ushort _res;
        public TFont _ft;
        public TxtPrm _prm;
        public TimeFmt _time;
        public Var _reg;
        public Var _num;
        public Var _update;


        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            // The writer is built from the same BinaryWriter and StartWritePosition, and the Var
            // fields below are added to it instead of being written directly.
            var reference = new RelativeReferenceWriter(writer, StartWritePosition);


            writer.Write(_flag);
            writer.Write(_iData);
            writer.Write(_res);
            writer.Write(_ft, context);
            writer.Write(_prm, context);

            reference.AddReference(_time, context);
            reference.AddReference(_reg, context);
            reference.AddReference(_num, context);
            reference.AddReference(_update, context);

            // Called last, once every inline field and all four references have been handed over.
            reference.WriteReferences();
        }

    }
}
