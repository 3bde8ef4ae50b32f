/*
 * Chooses the WPF data template for a GraphCategory item from its Type. Main-menu categories and
 * their subs share one template, library categories and their subs share another, and cell
 * categories and their subs share a third. Every other type falls back to the "Superior" template.
 * Templates are found with FindResource on the container, so each key must be reachable from the
 * container's resource scope.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI;

namespace FenviDor.Components.Parts.SwitchPart.Selector
{
    public class GraphCategoryDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // Items that are not a GraphCategory, or containers that are not a FrameworkElement,
            // get null, which leaves WPF to apply its default template choice.
            if (element != null && item != null && item is GraphCategory)
            {
                var info = item as GraphCategory;
                switch (info.Type)
                {
                    case GraphCategoryType.MainMenu:
                    case GraphCategoryType.MainMenuSub:
                        {
                            return element.FindResource("GraphCategory_SystemSub") as DataTemplate;
                        }
                    case GraphCategoryType.Library:
                    case GraphCategoryType.LibrarySub:
                        {
                            return element.FindResource("GraphCategory_ProjectSub") as DataTemplate;
                        }
                    case GraphCategoryType.Cell:
                    case GraphCategoryType.CellSub:
                        {
                            return element.FindResource("GraphCategory_ProjectShape") as DataTemplate;
                        }
                    default:
                        {
                            return element.FindResource("GraphCategory_Superior") as DataTemplate;
                        }
                }
            }
            return null;
        }
    }
}
