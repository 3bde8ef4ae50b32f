/*
 * Binds the IsMacroSerially flag of a DefaultOptions object to one checkbox on an options page.
 * LoadOptions copies the flag into the checkbox, and SaveOptions writes the checkbox state back to
 * the same injected options object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Annotations;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.Options;
using Microsoft.Win32;
using System.Windows.Markup;
namespace FenviDor.Hmi.Macro
{
    /// <summary>
    /// Interaction logic for MacroCompilationPanel.xaml
    /// </summary>
    public partial class MacroCompilationPanel : OptionPanel
    {
        readonly DefaultOptions defaultOptions;
        // The host makes the page from the manifest's class name, so it takes its options from IoC.
        public MacroCompilationPanel() : this(Torvoto.Infrastructure.IoC.Resolve<DefaultOptions>())
        {
        }

        public MacroCompilationPanel([NotNull] DefaultOptions defaultOptions)
        {
            // A null options object is rejected here, before the page is built.
            if (defaultOptions == null)
                throw new ArgumentNullException("defaultOptions");

            this.defaultOptions = defaultOptions;

            this.InitializeComponent();
        }

        public override void LoadOptions()
        {
            base.LoadOptions();
            UseAutoRecoverCheckBox.IsChecked = defaultOptions.IsMacroSerially;
        }

        public override bool SaveOptions()
        {
            // An unset (null) checkbox state is saved as false. The result of the save comes from
            // the base class.
            defaultOptions.IsMacroSerially = UseAutoRecoverCheckBox.IsChecked.GetValueOrDefault();
            return base.SaveOptions();
        }
    }
}
