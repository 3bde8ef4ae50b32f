/*
 * Serializes a bar graph. The flag, rectangle, arc, scale, pen, both brushes and font are written
 * inline first; the read value through the dynamic control follow as relative references.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// グラフィック構成情報構造体
    /// </summary>
    [Serializable]
    public partial class TCmpBar : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public Arc _arc;
        public int _scale;
        public TPen _frm;
        public TBrush _bkGrd;
        public TBrush _bar;
        public TFont _ft;
        public Var _read;
        public Var _orgPos;
        public Var _minVal;
        public Var _maxVal;
        public AlarmRange _alm;
        public TargetArea _obj;
        public ScaleInf _scl;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;

        public TCmpBar()
        {
            // Creates every inline object, plus _dyna, which is stored by reference but starts
            // non-null.
            this._rt = new Rect();
            this._arc = new Arc();
            this._frm = new TPen();
            this._bkGrd = new TBrush();
            this._bar = new TBrush();
            this._ft = new TFont();
            this._dyna = new DynaGraphCtrl();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(this._rt, context);
            writer.Write(this._arc, context);
            // _scale is a signed int, 4 bytes.
            writer.Write(this._scale);
            writer.Write(this._frm, context);
            writer.Write(this._bkGrd, context);
            writer.Write(this._bar, context);
            writer.Write(this._ft, context);
            // Reference order fixes the layout: read, origin, min, max, alarm, target area, scale
            // info, display control, dynamic control. Moving one line changes where each reference
            // lands.
            relativeReferences.AddReference(this._read, context);
            relativeReferences.AddReference(this._orgPos, context);
            relativeReferences.AddReference(this._minVal, context);
            relativeReferences.AddReference(this._maxVal, context);
            relativeReferences.AddReference(this._alm, context);
            relativeReferences.AddReference(this._obj, context);
            relativeReferences.AddReference(this._scl, context);
            relativeReferences.AddReference(this._dspCtrl, context);
            relativeReferences.AddReference(this._dyna, context);

            relativeReferences.WriteReferences();
        }	
    }
}
