/*
 * Serializes a data-block record. The embedded chart record is registered first, flag and time
 * follow inline, and six more members are registered before WriteReferences. No constructor is
 * declared, so every reference-typed field starts null and goes to AddReference as it is.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpDatBlk : StructBase
    {
        public TCmpChart _lst;
        public uint _datFlg;
        public uint _time;
        public CondTrig _trig;
        public Var _clear;
        public ChartChnRegOffsTab _chReg;
        public ChartChnPrmOffsTab _chInf;
        public TimeScaleInf _sclTime;
        public DataScaleInf _sclData;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_lst, context);
            writer.Write(_datFlg);
            writer.Write(_time);

            // From here on every member is registered, none inline, and the six registrations
            // follow declaration order.
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_clear, context);
            refWriter.AddReference(_chReg, context);
            refWriter.AddReference(_chInf, context);
            refWriter.AddReference(_sclTime, context);
            refWriter.AddReference(_sclData, context);

            refWriter.WriteReferences();
        }
    }
}
