// The shadow of the native drawing library FGL.dll (same layout as the device image's TShadow).
using System;
using System.Windows.Media;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    public struct TShadow
    {
        public TPoint _offs;
        public uint _c;

        public TShadow(Color color, double offsetX, double offsetY, int colorBits)
        {
            _offs = new TPoint(offsetX, offsetY);
            _c = color.ToColor(colorBits);
        }
    }
}
