/*
 * Sequential struct of flag, rectangle, background brush, two pens, row and column counts, and two
 * raw pointers, _gridHt and _gridWd, whose memory it does not manage.
 */
using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct TabPrm
    {
        public uint _flag;
        public TRect _rt;
        public TBrush _bkGrd;
        public TPen _frm;
        public TPen _split;
        public uint _rows;
        public uint _cols;
        public IntPtr _gridHt;
        public IntPtr _gridWd;
    }
}
