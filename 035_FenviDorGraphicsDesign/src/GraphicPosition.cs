using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// A graphic's bounds and size limits as plain values: what a component hands out through
    /// <see cref="IHasPosition"/> and what the builders fill from its stored position and size limits.
    /// </summary>
    public class GraphicPosition : IGraphicPosition
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        public double MaxWidth { get; set; }
        public double MaxHeight { get; set; }
    }
}
