/*
 * Builds two read-only name/value lists for choosing fill settings: one pairs each
 * BackgroundFillType with a display text, the other pairs each GradientOrientationType with one.
 * Each public Fetch goes through the CSLA data portal, which calls the private DataPortal_Fetch to
 * fill Items. Every label comes from StringParser.Parse on a resource reference, so the text
 * follows the loaded resources. The order of the Add calls is the order in which the entries are
 * listed.
 */
using Csla;
using FenviDor.Services.Fs;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components
{
    /// <summary>
    ///     图形填充方式
    /// </summary>
    public class GraphicsFillTypeItems : NameValueListBase<BackgroundFillType,string> 
    {
        /// <summary>
        /// 工厂方法
        /// </summary>
        /// <returns></returns>
        public static GraphicsFillTypeItems Fetch()
        {
            // No caching is shown, so each call builds a new list and parses the labels again.
            return DataPortal.Fetch<GraphicsFillTypeItems>();
        }

        private void DataPortal_Fetch()
        {
            // Only three fill types are listed; the Texture value is labelled through the Pattern
            // resource key.
            Items.Add(new NameValuePair(BackgroundFillType.SolidColor, StringParser.Parse("${res:FenviDor.Components.GraphicsFillTypeItem.SolidColor}")));
            Items.Add(new NameValuePair(BackgroundFillType.Texture, StringParser.Parse("${res:FenviDor.Components.GraphicsFillTypeItem.Pattern}")));
            Items.Add(new NameValuePair(BackgroundFillType.Gradient, StringParser.Parse("${res:FenviDor.Components.GraphicsFillTypeItem.Gradient}")));
        }
    }

    /// <summary>
    /// 渐层起始角度
    /// </summary>
    public class GraphicsGradientOrientationItems : NameValueListBase<GradientOrientationType, string>
    {
        /// <summary>
        /// 工厂方法
        /// </summary>
        /// <returns></returns>
        public static GraphicsGradientOrientationItems Fetch()
        {
            // Works like GraphicsFillTypeItems.Fetch but for gradient directions.
            return DataPortal.Fetch<GraphicsGradientOrientationItems>();
        }

        private void DataPortal_Fetch()
        {
            // Six orientations are added, starting with the linear directions and then the two
            // radiation kinds.
            Items.Add(new NameValuePair(GradientOrientationType.Horizontal, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.Horizontal}")));
            Items.Add(new NameValuePair(GradientOrientationType.Vertical, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.Vertical}")));
            Items.Add(new NameValuePair(GradientOrientationType.DiagonalUp, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.DiagonalUp}")));
            Items.Add(new NameValuePair(GradientOrientationType.DiagonalDown, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.DiagonalDown}")));
            Items.Add(new NameValuePair(GradientOrientationType.CornerRadiation, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.CornerRadiation}")));
            Items.Add(new NameValuePair(GradientOrientationType.CenterRadiation, StringParser.Parse("${res:FenviDor.Components.GraphicsGradientOrientationItems.CenterRadiation}")));
        }
    }
}
