/*
 * Writes a display record after base.Write: the flag, _loopTm and _gId go out inline. The state
 * table, error variable and scroll info are then registered as references against
 * StartWritePosition in declaration order, and WriteReferences is called last.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class DspPrm : StructBase
    {
        public uint _flag;
        public uint _loopTm;        //滚动屏时间
        public uint _gId;
        public StateItmOffsTab _state;
        public Var _error;
        public ScrollInf _scroll;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_loopTm);
            writer.Write(_gId);
            refWriter.AddReference(_state, context);
            refWriter.AddReference(_error, context);
            refWriter.AddReference(_scroll, context);
            refWriter.WriteReferences();
        }
    }
}
