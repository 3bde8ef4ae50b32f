/*
 * Writes an edit record entirely inline after base.Write: the flag, _nRows, _dspRows and _rowChs,
 * then the font, text parameters and size as nested structures. No relative references are
 * involved.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EditInf : StructBase
    {
        public uint _flag;

        public int _nRows;          //总行数
        public int _dspRows;        //显示行数
        public int _rowChs;

        public TFont _ft;
        public TxtPrm _prm;
        public Size _sz;

        /// <summary>
        /// These three are created up front because Write passes them straight to the writer
        /// without a null check.
        /// </summary>
        public EditInf()
        {
            _ft = new TFont();
            _prm = new TxtPrm();
            _sz = new Size();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_nRows);
            writer.Write(_dspRows);
            writer.Write(_rowChs);
            writer.Write(_ft, context);
            writer.Write(_prm, context);
            writer.Write(_sz, context);
        }
    }
}
