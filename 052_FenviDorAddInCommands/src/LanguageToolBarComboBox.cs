/*
 * A toolbar language combo box kept in sync with LanguageService in both directions. Service
 * changes set SelectedLanguageId while a flag is raised, and selections the user makes are sent to
 * the service. The box is enabled only while the window designer is active.
 */
using System.Windows;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Window.Conditions;
using FenviDor.Project;
using ICSharpCode.Core.Presentation;

namespace FenviDor.AddIn.Commands
{
    public class LanguageToolBarComboBox : LanguageComboBox, IStatusUpdate
    {
        private bool _currentLanguageChanging;

        static LanguageToolBarComboBox()
        {
            // Uses the toolbar style key so the box takes the toolbar look.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(LanguageToolBarComboBox),
                new FrameworkPropertyMetadata(ToolBarStyleKey));
        }

        public LanguageToolBarComboBox()
        {
            LanguageService.CurrentLanguageChanged += LanguageServiceCurrentLanguageChanged;
        }

        private void LanguageServiceCurrentLanguageChanged(
            object sender,
            CurrentLanguageChangedEventArgs e)
        {
            // The flag stops OnSelectedLanguageIdChanged from sending the language that just came
            // from the service back to it.
            _currentLanguageChanging = true;

            SelectedLanguageId = e.NewValue.SN;

            _currentLanguageChanging = false;
        }

        protected override void OnSelectedLanguageIdChanged(
            SelectedLanguageIdChangedEventArgs args)
        {
            // The base handler runs first, so service-driven changes still get base handling
            // before the guard returns.
            base.OnSelectedLanguageIdChanged(args);

            if (_currentLanguageChanging)
            {
                return;
            }

            LanguageService.SetCurrentLanguageSn(args.NewValue);
        }

        public void UpdateText()
        {
        }

        public void UpdateStatus()
        {
            IsEnabled = IsWindowDesignerActiveEvaluator.IsWindowDesignerActive;
        }
    }
}
