/*
 * Converts a WPF colour to a System.Drawing colour, copying alpha, red, green and blue unchanged.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using System.Windows.Media;

    /// <summary>
    /// 颜色转换器。
    /// </summary>
    public class CustomColorConverter
    {
        public static System.Drawing.Color Converter(Color color)
        {
            return System.Drawing.Color.FromArgb((int)color.A, (int)color.R,(int) color.G,(int) color.B);
        }
    }
}
