/*
 * Serializes an XY chart: a reference to its chart list, the flag and _time inline. References
 * follow to the trigger, _nSmps and _clear variables, the channel register and parameter tables,
 * and both data-scale entries.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpXy : StructBase
    {
        public TCmpChart _lst;
        public uint _xyFlg;
        public uint _time;
        public CondTrig _trig;
        public Var _nSmps;
        public Var _clear;

        public ChartChnRegOffsTab _chReg;
        public ChartChnPrmOffsTab _chInf;
        /// <summary>
        /// Write reads slots 0 and 1, so the array must hold at least two entries; the constructor
        /// assigns a fresh two-slot array of nulls.
        /// </summary>
        public DataScaleInf[] _sclDatas = new DataScaleInf[2];

        public TCmpXy()
        {
            _sclDatas = new DataScaleInf[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            referenceWriter.AddReference(_lst, context);
            writer.Write(_xyFlg);
            writer.Write(_time);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_nSmps, context);
            referenceWriter.AddReference(_clear, context);
            referenceWriter.AddReference(_chReg, context);
            referenceWriter.AddReference(_chInf, context);
            referenceWriter.AddReference(_sclDatas[0], context);
            referenceWriter.AddReference(_sclDatas[1], context);

            referenceWriter.WriteReferences();
        }
    }
}
