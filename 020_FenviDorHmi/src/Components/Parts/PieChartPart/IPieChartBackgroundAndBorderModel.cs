/*
 * Pie-chart background and border settings: fill mode, gradient kind and orientation, colours as
 * strings, texture, raw image bytes with their source type, status id, border thickness and image
 * description.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Components.Parts.PieChartPart
{
    public interface IPieChartBackgroundAndBorderModel
    {
        BackgroundFillType BackgroundFillMode { get; }
        GradientType GradientMode { get; }
        GradientOrientationType GradientOrientation { get; }
        string BackgroundColor { get; }
        string Texture { get; }
        byte[] Image { get; }

        ImageSourceType ImageSourceType { get; }
        int StatusId { get; }
        string BorderColor { get; }
        int BorderThickness { get; }
        string ForegroundColor { get; }
        string ImageDescription { get; }
        /// <summary>
        /// ImageId is the only member here with a setter, so it can be reassigned through this
        /// interface.
        /// </summary>
        System.Guid ImageId { get; set; }
    }
}
