/*
 * Supplies one plain menu item for changing the common-macro password. The item is enabled only
 * while IsUse on the shared MacroPasswordInfo.Instance is true. Clicking it hands off to
 * MacroService.SetMarcoPassword for the CommonMacro type.
 */
namespace FenviDor.AddIn.Commands.StudioMacro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Collections;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;

    using FenviDor.Macro;

    public class MacroUpdatePasswordCommand : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var builds = new ArrayList();

            var updateMacroPasswordMenuItem =
                new MenuItem
                {
                    IsCheckable = false,
                    Header = StringParser.Parse("${res:Macro.UpdatePassword}")
                };
            // The binding path comes from the dependency property's Name. OneWay means the item
            // only follows IsUse and never writes to it, so it greys out as soon as the checkable
            // item in MacroUsePasswordCommand clears that flag.
            updateMacroPasswordMenuItem.SetBinding(MenuItem.IsEnabledProperty, new Binding(MacroPasswordInfo.IsUseProperty.Name)
                                                                             {
                                                                                 Source = MacroPasswordInfo.Instance,
                                                                                 Mode = BindingMode.OneWay
                                                                             });
            updateMacroPasswordMenuItem.Click +=
                (sender, e) =>
                {
                    MacroService.SetMarcoPassword(FenviDor.Hmi.Macro.MacroType.CommonMacro);
                };

            builds.Add(updateMacroPasswordMenuItem);

            return builds;
        }
    }

}
