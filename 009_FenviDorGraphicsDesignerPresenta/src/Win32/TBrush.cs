// The brush of the native drawing library FGL.dll (same layout as the device image's TBrush).
using System.Windows.Media;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// _flag bits 0-3 the fill kind (0 none, 1 pattern, 2 gradient, 3 solid), bits 8-15 the
    /// pattern or gradient; _pat the pattern colour, _bk the background colour.
    /// </summary>
    public struct TBrush
    {
        public uint _flag;
        public uint _pat;
        public uint _bk;

        /// <summary>
        /// A plain brush of one colour.
        /// </summary>
        public TBrush(Color color, int colorBits)
        {
            _flag = 1u;
            _pat = color.ToColor(colorBits);
            _bk = _pat;
        }
    }
}
