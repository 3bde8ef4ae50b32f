using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    /// <summary>
    /// Sequential struct of flag, rectangle, two spacing words, two TFont values and a raw pointer
    /// _tab that it does not manage.
    /// </summary>
    public struct ListPrm
    {
        public uint _flag;
        public TRect _rt;
        public uint _rowSpace;
        public uint _colSpace;
        public TFont _fts0;
        public TFont _fts1;
        public IntPtr _tab;
    }
}
