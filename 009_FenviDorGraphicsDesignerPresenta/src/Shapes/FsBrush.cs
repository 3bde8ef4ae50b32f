/*
 * Plain value struct describing a brush. default(FsBrush) leaves UseBrush false, every enum at its
 * zero member and TextureUri null.
 */
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public struct FsBrush
    {
        public bool UseBrush;

        public BackgroundFillType FillType;

        public GradientOrientationType GradientOrientation;

        public GradientType GradientType;

        public string TextureUri;

        public Color Foreground;

        public Color Backround;
    }
}
