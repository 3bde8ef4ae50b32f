/*
 * Serializes a TCmpGcodeEdit record in two phases after the base part. First, scalars, six window
 * numbers and four drawing objects (two brushes, a pen and a font) are written inline. Then
 * sixteen members are registered with the reference writer, and WriteReferences finishes. The
 * constructor sizes the three arrays to match the fixed indexes Write uses: six, six and three.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpGcodeEdit : StructBase
    {
        public TCmpGcodeEdit()
        {
            _rt = new Rect();
            // Six entries, written one by one as 24 bytes of uint values in Write. Replacing it
            // with a shorter array makes Write throw IndexOutOfRangeException.
            _sysWinNo = new uint[6];
            _bkGrd = new TBrush();
            _editRow = new TBrush();
            _frmPen = new TPen();
            _ft = new TFont();
            _download = new DownloadGcode();
            _operFile = new Var[6];
            _rank = new Var[3];
        }

        public uint _flag;
        public Rect _rt;
        public uint _brwsWd;
        public uint[] _sysWinNo;
        public TBrush _bkGrd;
        public TBrush _editRow;
        public TPen _frmPen;
        public TFont _ft;
        /// <summary>
        /// _trig, _key, _inFile, _outFile, _filename and _dspCtrl are not created by the
        /// constructor and start null.
        /// </summary>
        public CondTrig _trig;
        public KeyBdCtr _key;
        public InputFile _inFile;
        public Db2Csv _outFile;
        public DownloadGcode _download;
        public Var[] _operFile;
        public Var _filename;
        public Var[] _rank;
        public CondCtrl _dspCtrl;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_brwsWd);
            // The six window numbers go out unrolled, index 0 to 5, with no count in front, so
            // their number is fixed by this layout.
            writer.Write(_sysWinNo[0]);
            writer.Write(_sysWinNo[1]);
            writer.Write(_sysWinNo[2]);
            writer.Write(_sysWinNo[3]);
            writer.Write(_sysWinNo[4]);
            writer.Write(_sysWinNo[5]);
            writer.Write(_bkGrd, context);
            writer.Write(_editRow, context);
            writer.Write(_frmPen, context);
            writer.Write(_ft, context);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_key, context);
            refWriter.AddReference(_inFile, context);
            refWriter.AddReference(_outFile, context);
            refWriter.AddReference(_download, context);
            // Registration follows index order: _operFile 0 to 5, then the file name, then _rank 0
            // to 2, then the display condition.
            refWriter.AddReference(_operFile[0], context);
            refWriter.AddReference(_operFile[1], context);
            refWriter.AddReference(_operFile[2], context);
            refWriter.AddReference(_operFile[3], context);
            refWriter.AddReference(_operFile[4], context);
            refWriter.AddReference(_operFile[5], context);
            refWriter.AddReference(_filename, context);
            refWriter.AddReference(_rank[0], context);
            refWriter.AddReference(_rank[1], context);
            refWriter.AddReference(_rank[2], context);
            refWriter.AddReference(_dspCtrl, context);

            refWriter.WriteReferences();
        }
    }
}
