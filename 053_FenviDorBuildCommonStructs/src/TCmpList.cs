/*
 * Serializes the list component record that TCmpDatLst, TCmpEvtLst, TCmpFileLst and TCmpLogLst
 * embed by reference. The flag, rectangle, browse width and row and column spacing go inline. The
 * title and column font lists are registered as callbacks, followed by seventeen member references
 * and WriteReferences. The constructor creates the rectangle and both empty font lists; the other
 * members start null.
 */
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpList : StructBase
    {
        public TCmpList()
        {
            _rt = new Rect();
            TitleFonts = new List<TFont>();
            ColumnFonts = new List<TFont>();
        }

        public uint _flag;
        public Rect _rt;
        public uint _brwsWd;
        public uint _rowSpace;
        public uint _colSpace;
        /// <summary>
        /// The private setters keep both list objects fixed, so callers add fonts to them instead
        /// of replacing them.
        /// </summary>
        public IList<TFont> TitleFonts { get; private set; }
        public IList<TFont> ColumnFonts { get; private set; }
        public ScrollInf _inf;
        public TimeFmt _time;
        public ListItmInfOffsTab _title;
        public ListTableInf _tab;
        public SerchCtrl _sch;
        public CondCtrl _dspCtrl;
        public Var _pause;
        public Db2Csv _loadCsv;
        public Var _brws;
        public Var _hideCol;
        public DynaGraphCtrl _dyna;
        public Var _autoRecoverTm;
        public ListPrint _prt;
        public Var _sort;
        public SelectTableInf _selTab;
        public SelectCtrl _selectRow;
        public Db2Csv _loadPdf;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_brwsWd);
            writer.Write(_rowSpace);
            writer.Write(_colSpace);
            // The loop sits in a lambda, so its body runs only when the reference writer calls it,
            // not as part of this statement. No font count is written alongside the fonts, and an
            // empty list writes nothing.
            refWriter.AddReference(() =>
            {
                foreach (var font in TitleFonts)
                {
                    writer.Write(font, context);
                }
            });
            // Same pattern for ColumnFonts, registered second, after the title fonts.
            refWriter.AddReference(() =>
            {
                foreach (var font in ColumnFonts)
                {
                    writer.Write(font, context);
                }
            });
            // The seventeen registrations below follow declaration order, from _inf to _loadPdf.
            refWriter.AddReference(_inf, context);
            refWriter.AddReference(_time, context);
            refWriter.AddReference(_title, context);
            refWriter.AddReference(_tab, context);
            refWriter.AddReference(_sch, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_pause, context);
            refWriter.AddReference(_loadCsv, context);
            refWriter.AddReference(_brws, context);
            refWriter.AddReference(_hideCol, context);
            refWriter.AddReference(_dyna, context);
            refWriter.AddReference(_autoRecoverTm, context);
            refWriter.AddReference(_prt, context);
            refWriter.AddReference(_sort, context);
            refWriter.AddReference(_selTab, context);
            refWriter.AddReference(_selectRow, context);
            refWriter.AddReference(_loadPdf, context);

            refWriter.WriteReferences();
        }
    }
}
