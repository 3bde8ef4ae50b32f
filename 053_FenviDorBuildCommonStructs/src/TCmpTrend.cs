/*
 * Serializes a trend chart: a reference to its chart list, the trend flag and id inline, and then
 * ten references. These are _chInf, _sclTime, _sclData, _sch, _timeSpan, _nowClock, _timeOrigin,
 * _brws, _historyMode and _rollback, completed by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpTrend : StructBase
    {
        public TCmpChart _lst;
        public uint _trdFlg;
        public uint _id;
        public ChartChnPrmOffsTab _chInf;

        public TimeScaleInf _sclTime;
        public DataScaleInf _sclData;
        public SerchCtrl _sch;
        public Var _timeSpan;
        public ClockDisp _nowClock;
        public Var _timeOrigin;
        public Var _brws;

        public HistoryMode _historyMode;
        public Var _rollback;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            // Only _trdFlg and _id are written inline; every other member goes through the
            // reference writer, in the order shown here.
            referenceWriter.AddReference(_lst, context);
            writer.Write(_trdFlg);
            writer.Write(_id);
            referenceWriter.AddReference(_chInf, context);

            referenceWriter.AddReference(_sclTime, context);
            referenceWriter.AddReference(_sclData, context);
            referenceWriter.AddReference(_sch, context);
            referenceWriter.AddReference(_timeSpan, context);
            referenceWriter.AddReference(_nowClock, context);
            referenceWriter.AddReference(_timeOrigin, context);

            referenceWriter.AddReference(_brws, context);

            // No constructor fills any member, so each reference starts from null unless assigned.
            referenceWriter.AddReference(_historyMode, context);
            referenceWriter.AddReference(_rollback, context);


            referenceWriter.WriteReferences();
        }
    }
}
