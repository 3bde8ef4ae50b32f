/*
 * Abstract FrameworkElement base with an empty protected constructor, so only derived types can be
 * created.
 */
using System.Windows;
using System.Windows.Resources;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 以Bitmap为基础，基于空间范围的、可自定义元素的基类
    /// </summary>
    public abstract class BitmapElement : FrameworkElement
    {
        protected BitmapElement()
        {
        }
    }
}
