/*
 * Writes the event segment after base.Write. The event table, storage, counters, status, print
 * parameters, group counts and totals are registered as references relative to StartWritePosition.
 * _exFmt is the only value written inline. WriteReferences closes the segment.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtSeg : StructBase
    {
        public EvtLogOffsTab _evts;
        public TExStore _store;
        public uint _exFmt;
        public Var _nowItms;
        public Var _totalItms;
        public Var _clear;
        public Var _nowStatus;
        public EvtPrtPrm _prt;
        public EvtCntOffsTab _groupCount;
        public Var _totalCount;
        public Var _totalTime;
        public Var _clearTotal;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            // There is no flag word here: the first reference comes straight after base.Write, and
            // _exFmt sits between _store and _nowItms.
            refWriter.AddReference(_evts, context);
            refWriter.AddReference(_store, context);
            writer.Write(_exFmt);
            refWriter.AddReference(_nowItms, context);
            refWriter.AddReference(_totalItms, context);
            refWriter.AddReference(_clear, context);
            refWriter.AddReference(_nowStatus, context);
            refWriter.AddReference(_prt, context);
            refWriter.AddReference(_groupCount, context);
            refWriter.AddReference(_totalCount, context);
            refWriter.AddReference(_totalTime, context);
            refWriter.AddReference(_clearTotal, context);
            refWriter.WriteReferences();
        }
    }
}
