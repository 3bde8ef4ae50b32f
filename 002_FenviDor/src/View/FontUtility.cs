/*
 * Sets a font size of 12 and a font family list on an element as inherited text properties, so
 * descendant text uses them unless it overrides them; the second family in the list is the
 * fallback for glyphs the first one lacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace FenviDor.View
{
    /// <summary>
    /// 字体工具
    /// </summary>
    public static class FontUtility
    {
        /// <summary>
        /// 设置元素字体
        /// </summary>
        /// <param name="element">新增元素</param>
        public static void SetDefaultFont(DependencyObject element)
        {
            TextElement.SetFontSize(element, 12.0);
            TextElement.SetFontFamily(element, new FontFamily("Microsoft YaHei,SimSun"));
        }
    }
}
