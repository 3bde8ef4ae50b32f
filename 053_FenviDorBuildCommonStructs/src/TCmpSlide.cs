/*
 * Serializes a slider. After the base data it writes these inline, in order: flag, rectangle,
 * slide size, _htBakGrd, _minSclVal, _mults, both graphic ids and both shadows. It then registers
 * eleven member objects with the reference writer, from _read through _dyna, and completes them
 * with WriteReferences.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpSlide : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public Size _szSlide;
        public uint _htBakGrd;
        public int _minSclVal;
        public int _mults;

        /// <summary>
        /// Paired members: Write emits index 0 and then index 1 of each array, so each array needs
        /// at least two elements.
        /// </summary>
        public uint[] _gIds = new uint[2];
        public TShadow[] _shds = new TShadow[2];

        public Var _read;
        public Var _write;
        public Var _minVal;
        public Var _maxVal;
        public ScaleInf _sclInf;
        public OperPrm _operPrm;
        public OperGrps[] _notify = new OperGrps[2];
        public CondCtrl _enbCtrl;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;

        public TCmpSlide()
        {
            _rt = new Rect();
            _szSlide = new Size();
            _gIds = new uint[2];
            _shds = new TShadow[2];
            _notify = new OperGrps[2];
            _dyna = new DynaGraphCtrl();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            // Created before any inline write; all referenced members are registered only after
            // the last inline field.
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_szSlide, context);
            writer.Write(_htBakGrd);
            writer.Write(_minSclVal);
            writer.Write(_mults);
            writer.Write(_gIds[0]);
            writer.Write(_gIds[1]);
            // Shadows are written inline, not by reference, in slot order 0 then 1.
            writer.Write(_shds[0], context);
            writer.Write(_shds[1], context);
            referenceWriter.AddReference(_read, context);
            referenceWriter.AddReference(_write, context);
            referenceWriter.AddReference(_minVal, context);
            referenceWriter.AddReference(_maxVal, context);
            referenceWriter.AddReference(_sclInf, context);
            referenceWriter.AddReference(_operPrm, context);
            // The notify groups go in slot order, between the operation parameters and the enable
            // control.
            referenceWriter.AddReference(_notify[0], context);
            referenceWriter.AddReference(_notify[1], context);
            referenceWriter.AddReference(_enbCtrl, context);
            referenceWriter.AddReference(_dspCtrl, context);
            referenceWriter.AddReference(_dyna, context);

            referenceWriter.WriteReferences();
        }
    }
}
