// The font of the native drawing library FGL.dll (same layout as the device image's TFont).
namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// _flag bits: 0 italic, 1 bold, 2 underline, 4-5 alignment, 12 horizontal scaling, 13 shadow,
    /// 14 vertical, 31 monospaced.
    /// </summary>
    public struct TFont
    {
        public uint _flag;
        public ushort _id;
        public ushort _size;
        public TBrush _brh;
        public ushort _sclVal;
        public ushort _rowSpace;
        public ushort _colSpace;
        public ushort _res;
        public TShadow _shd;
    }
}
