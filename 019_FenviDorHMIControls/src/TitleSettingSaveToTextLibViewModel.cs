/*
 * A dialog view model that saves TextItemInfo to the text library under the name held in Model.
 * Confirm is enabled only while Model is valid. The service returns an empty string on success,
 * which closes the dialog with true. Any other text is shown as an error and the dialog stays
 * open. TextItemInfo must be set by the caller before Confirm runs.
 */
using System.Linq.Expressions;
using System.Windows;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.Hmi;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    public class TitleSettingSaveToTextLibViewModel : ScreenBase<TitleSettingSaveToTextLibInfo>
    {
        public TextItemInfo TextItemInfo { get; set; }
        public TitleSettingSaveToTextLibViewModel(TitleSettingSaveToTextLibInfo info)
        {
            Model = info;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSettingSaveToTextLib.DisplayName}");
            CheckTextItemName();
        }
        
        public bool CanConfirm
        {
            get
            {
                return Model.IsValid;
            }
        }

        protected override object CreateView()
        {
            return new TitleSettingSaveToTextLibView();
        }
        public void CheckTextItemName()
        {
            // Validation runs first; then the Name rule is checked again with a change notice, and
            // CanConfirm is re-announced so the button state follows the new result.
            Model.CheckRules();
            Model.CheckRulesAndNotifyChanged(TitleSettingSaveToTextLibInfo.NameProperty);
            NotifyOfPropertyChange(() => CanConfirm);
        }
        public void Confirm()
        {
            TextItemInfo.Name = Model.Name;
            var NameUsedByThisTextLib = AppService.Invoke<string>("HMI.SaveTextItemInfo", TextItemInfo);
            // A non-empty result is the message explaining why the name was rejected.
            if (NameUsedByThisTextLib != string.Empty)
            {
                Torvoto.Presentation.Services.MessageService.Show(NameUsedByThisTextLib, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            
            TryClose(true);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Once the view has loaded, the hosting window is made fixed-size, kept out of the
            // taskbar and centred on the screen.
            System.Windows.Window parentWindow = (view as FrameworkElement).Parent as System.Windows.Window;
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;
            parentWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
