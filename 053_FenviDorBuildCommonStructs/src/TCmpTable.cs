/*
 * Serializes a table. The flag, rectangle, background brush, frame and split pens, and row and
 * column counts are written inline. Each of the row-height and column-width arrays is either
 * registered as a block of uint values or replaced by a 32-bit zero when null. The selection
 * control, operation parameters, both notify groups and the enable and display controls follow as
 * references.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpTable : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public TBrush _bkGrd;
        public TPen _frm;
        public TPen _split;
        public uint _rows;
        public uint _cols;

        public uint[] _gridHt;
        public uint[] _gridWd;

        public SelGridCtr _sel;
        public OperGrps[] _notify { get; private set; }
        public OperPrm _operPrm;
        public CondCtrl _enbCtrl;
        public CondCtrl _dspCtrl;

        public TCmpTable()
        {
            _rt = new Rect();
            _bkGrd = new TBrush();
            _frm = new TPen();
            _split = new TPen();
            _notify = new OperGrps[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_bkGrd, context);
            writer.Write(_frm, context);
            writer.Write(_split, context);

            writer.Write(_rows);
            writer.Write(_cols);

            if (_gridHt != null)
            {
                // The loop runs inside a delegate handed to the reference writer rather than
                // immediately, and only the values are emitted, with no length prefix; for example
                // {20, 30} gives two uints.
                referenceWriter.AddReference(() =>
                {
                    foreach (var ht in _gridHt)
                    {
                        writer.Write(ht);
                    }
                });
            }
            else
            {
                // Write(0) uses the int overload, so a null array still takes a 32-bit slot in the
                // sequence.
                writer.Write(0);
            }

            if (_gridWd != null)
            {
                referenceWriter.AddReference(() =>
                {
                    foreach (var wd in _gridWd)
                    {
                        writer.Write(wd);
                    }
                });
            }
            else
            {
                writer.Write(0);
            }

            referenceWriter.AddReference(_sel, context);
            referenceWriter.AddReference(_operPrm, context);
            // Both notify slots are read, so _notify must keep the two elements the constructor
            // gives it.
            referenceWriter.AddReference(_notify[0], context);
            referenceWriter.AddReference(_notify[1], context);
            referenceWriter.AddReference(_enbCtrl, context);
            referenceWriter.AddReference(_dspCtrl, context);

            referenceWriter.WriteReferences();
        }
    }
}
