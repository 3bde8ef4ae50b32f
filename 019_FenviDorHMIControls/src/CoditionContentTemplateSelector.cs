/*
 * Picks a template by the runtime type of the condition item: BitConditionTemplate for bit
 * conditions, WordConditionTemplate for word conditions, and no template for anything else,
 * including null.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls
{
    public class CoditionContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BitConditionTemplate { get; set; }
        public DataTemplate WordConditionTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BitConditionInfo)
                return BitConditionTemplate;
            if (item is WordConditionInfo)
                return WordConditionTemplate;
            return null;
        }
    }
}
