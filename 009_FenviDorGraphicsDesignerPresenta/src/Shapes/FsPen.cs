/*
 * Value struct describing a pen. default(FsPen) leaves UsePen false, Width 0 and every channel of
 * Color at zero.
 */
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public struct FsPen
    {
        public bool UsePen;

        public Color Color;

        public double Width;

        public DashStyleType DashStyle;
    }
}
