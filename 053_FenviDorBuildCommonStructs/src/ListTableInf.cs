/*
 * Writes a flag inline after base.Write, followed by three brushes and two pens as nested
 * structures, in the order grid, title, frame pen, divider pen and interlace brush.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ListTableInf : StructBase
    {
        public uint _flag;
        public TBrush _gridBrh;
        public TBrush _titleBrh;
        public TPen _frmPen;
        public TPen _divPen;
        public TBrush _interlaceBrh;

        /// <summary>
        /// All five are created here because Write passes each one to the writer with no null
        /// check.
        /// </summary>
        public ListTableInf()
        {
            _gridBrh = new TBrush();
            _titleBrh = new TBrush();
            _frmPen = new TPen();
            _divPen = new TPen();
            _interlaceBrh = new TBrush();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_gridBrh, context);
            writer.Write(_titleBrh, context);
            writer.Write(_frmPen, context);
            writer.Write(_divPen, context);
            writer.Write(_interlaceBrh, context);
        }
    }
}
