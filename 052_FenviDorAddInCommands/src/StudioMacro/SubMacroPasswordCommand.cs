/*
 * Builds one non-checkable menu item for the sub-macro password. Clicking it asks the macro
 * service to set the password for sub macros.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;
using FenviDor.Macro;
using ICSharpCode.Core.Presentation;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Macro;

namespace FenviDor.AddIn.Commands.StudioMacro
{
	public class SubMacroPasswordCommand : IMenuItemBuilder
	{
		public ICollection BuildItems(ICSharpCode.Core.Codon codon, object owner)
		{
			ArrayList list = new ArrayList();
			var itemSetting = new MenuItem {
				IsCheckable = false,
				Header = StringParser.Parse("${res:Fs.Macro.Sub}")
			};
			// Because the item is not checkable, clicks never toggle IsChecked, so the two-way
			// binding only carries IsUse from the sub-macro instance to the item.
			itemSetting.SetBinding(MenuItem.IsCheckedProperty, new Binding(MacroPasswordInfo.IsUseProperty.Name) {
				Source = MacroPasswordInfo.SubInstance,
				Mode = BindingMode.TwoWay
			});
			itemSetting.Click += (sender, e) => {
				MacroService.SetMarcoPassword(MacroType.SubMacro);
			};
			list.Add(itemSetting);
			return list;
		}
	}
}
