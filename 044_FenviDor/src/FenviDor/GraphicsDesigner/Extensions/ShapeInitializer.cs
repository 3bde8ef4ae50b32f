/*
 * Gives each Shape that the designer creates a YellowGreen Fill by default through the
 * default-initializer extension mechanism, while keeping any Fill the shape already carries.
 */
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FenviDor.GraphicsDesigner.Extensions
{
    [ExtensionFor(typeof(Shape))]
    public class ShapeInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(DesignItem item)
        {
            var property = item.Properties["Fill"];
            // Only a null value on the instance is replaced, so a fill the shape already has stays
            // as it is.
            if (property.ValueOnInstance == null)
            {
                property.SetValue(Brushes.YellowGreen);
            }
        }
    }
}
