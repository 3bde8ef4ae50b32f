/*
 * Serializes scale drawing settings entirely inline. It writes the flag, the main pen, _nDivs1,
 * _len1, _nDivs2 and _len2, then _nInts and _nDecs, a font, and finally two grid pens, with
 * nothing by reference.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ScaleInf : StructBase
    {
        public uint _flag;
        public TPen _pen;
        public uint _nDivs1;
        public uint _len1;

        public uint _nDivs2;
        public uint _len2;

        public uint _nInts;
        public uint _nDecs;

        public TFont _ft;
        public TPen[] _gridPens;

        /// <summary>
        /// All pens and the font are created here. _gridPens gets exactly two because Write reads
        /// indices 0 and 1 directly and ignores any beyond.
        /// </summary>
        public ScaleInf()
        {
            _pen = new TPen();
            _ft = new TFont();
            _gridPens = new TPen[2];
            _gridPens[0] = new TPen();
            _gridPens[1] = new TPen();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_pen, context);

            writer.Write(_nDivs1);
            writer.Write(_len1);
            writer.Write(_nDivs2);
            writer.Write(_len2);

            writer.Write(_nInts);
            writer.Write(_nDecs);
            writer.Write(_ft, context);

            writer.Write(_gridPens[0], context);
            writer.Write(_gridPens[1], context);

        }
    }
}
