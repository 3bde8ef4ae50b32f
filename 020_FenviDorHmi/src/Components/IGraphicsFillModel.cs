/*
 * Fill settings: use and changeable flags, colors as strings, fill and gradient types, gradient
 * orientation and a texture URI.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi.Components
{
    public interface IGraphicsFillModel
    {
        bool UseFill { get; }
        bool FillCanChanged { get; }
        string ForegroundFillColor { get; }
        string BackgroundFillColor { get; }
        BackgroundFillType FillType { get; }
        GradientOrientationType GradientOrientation { get; }
        GradientType GradientType { get; }
        string TextureUri { get; }
    }
}
