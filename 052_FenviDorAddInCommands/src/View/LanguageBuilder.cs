/*
 * Builds the language menu with one checkable item for each entry from LanguageService. Each
 * item's header is "key-value", and it is checked when its key equals the current language's SN.
 * With no project open the list is empty; with no current language, SN 0 is compared against.
 * Clicking an item sets the current language to the int key stored in its Tag.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.View
{
    public class LanguageBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList menuCommands = new ArrayList();
            if (null != FsProjectService.CurrentProject)
            {
                int languageSN = 0;
                if (null != LanguageService.CurrentLanguage)
                {
                    languageSN = LanguageService.CurrentLanguage.SN;
                }
                foreach (var item in LanguageService.GetLanguageItems())
                {
                    var menuItem = new MenuItem
					{
						IsChecked = (item.Key == languageSN),
						IsCheckable = true,
						Header = item.Key + "-" + item.Value,
						Tag = item.Key
					};
					menuItem.Click += new RoutedEventHandler(item_Click);
					menuCommands.Add(menuItem);
                }
            }
            return menuCommands;
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the boxed int key set in BuildItems, so this unboxing cast matches. For
            // example, clicking item "2-X" sets SN 2.
            LanguageService.SetCurrentLanguageSn((int)(sender as MenuItem).Tag);
        }
    }
}
