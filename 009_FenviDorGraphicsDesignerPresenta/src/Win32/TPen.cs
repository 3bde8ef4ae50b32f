// The pen of the native drawing library FGL.dll (same layout as the device image's TPen).
using System;
using System.Windows.Media;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// _flag bits 0-7 the line kind (0 none, 1 solid, 2 dash, 3 dot, 4 dash dot, 5 dash dot dot).
    /// </summary>
    public struct TPen
    {
        public ushort _flag;
        public ushort _width;
        public uint _c;

        public TPen(ushort flag, double width, Color color, int colorBits)
        {
            _flag = flag;
            _width = Convert.ToUInt16(Math.Max(0d, width));
            _c = color.ToColor(colorBits);
        }
    }
}
