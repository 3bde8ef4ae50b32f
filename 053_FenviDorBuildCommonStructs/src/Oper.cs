/*
 * Serializes one operation record. It writes a flag, references to _obj and three parameter Vars,
 * and six 4-byte values written inline, and WriteReferences emits the references at the end.
 * OperOffsTab collects Oper records, and OperGrps refers to such a table.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Oper : StructBase
    {
        public uint _flag;
        public Var _obj;
        public Var[] _prm;
        public uint _delayTm;
        public uint _exeTm;
        public uint _prtPrm;
        public uint _actionName;
        public uint _addrName;
        public uint _infoName;
        public Oper()
        {
            // Exactly three slots are needed because Write reads _prm[0] to _prm[2] by index. A
            // shorter array throws IndexOutOfRangeException, and entries past index 2 are never
            // written.
            _prm = new Var[3];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_obj, context);
            reference.AddReference(_prm[0], context);
            reference.AddReference(_prm[1], context);
            reference.AddReference(_prm[2], context);
            writer.Write(_delayTm);
            writer.Write(_exeTm);
            writer.Write(_prtPrm);
            writer.Write(_actionName);
            writer.Write(_addrName);
            writer.Write(_infoName);

            reference.WriteReferences();
            
        }
        
    }
}
