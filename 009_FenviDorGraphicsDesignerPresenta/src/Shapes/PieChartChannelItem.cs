/*
 * Adds a string dependency property, LocalizedContent, to an ItemBase item. It defaults to an
 * empty string, so a binding or style that never sets it still reads a non-null value.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class PieChartChannelItem : ItemBase
    {
        public string LocalizedContent
        {
            get { return (string) GetValue(LocalizedContentProperty); }
            set { SetValue(LocalizedContentProperty, value); }
        }

        public static readonly DependencyProperty LocalizedContentProperty = DependencyProperty.Register("LocalizedContent",
            typeof (string), typeof (PieChartChannelItem), new FrameworkPropertyMetadata(string.Empty));
    }
}
