/*
 * Picks the tree item template for graph library metadata by display type, looking each template
 * up by resource key from the container.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI.GraphLibModel;
using ICSharpCode.WpfDesign;

namespace FenviDor.HMI
{
    public class GraphCategoryDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            // Null is returned when the container is not a FrameworkElement, the item is not
            // GraphMetaData, or the display type is neither Sub nor Graph.
            if (element != null)
            {
                GraphMetaData metaData = item as GraphMetaData;
                if (metaData != null)
                {
                    switch (metaData.DisplayType)
                    {
                        case DisplayType.Sub:
                            // Only system-library folders get the system template; every other Sub
                            // folder gets the project one.
                            if (metaData.DirType ==
                                GraphLibCategoryType.System)
                            {
                                return
                                    element.FindResource("GraphCategory_SystemSub")
                                        as DataTemplate;
                            }
                            return element.FindResource("GraphCategory_ProjectSub") as DataTemplate;
                        case DisplayType.Graph:
                            return element.FindResource("GraphCategory_ProjectShape") as DataTemplate;
                    }
                }
            }

            return null;
        }
    }
}
