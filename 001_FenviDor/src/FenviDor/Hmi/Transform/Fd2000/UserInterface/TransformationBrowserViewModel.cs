/*
 * Lets the user pick a source .wpj project file and a target folder, held in a
 * TransformationBrowserInfo model, and closes itself with a true result once the source file
 * exists. While the screen is active, it follows the model's property changes and copies the
 * model's IsValid into CanTranform, which Caliburn.Micro pairs by name with the Tranform action as
 * its guard.
 */
using System;
using System.IO;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    public class TransformationBrowserViewModel : Caliburn.Micro.Screen
    {
        private readonly IMessageService messageService;

        private readonly IStringParser stringParser;

        private TransformationBrowserInfo model;

        [NotNull]
        public TransformationBrowserInfo Model
        {
            get { return model; }
            private set
            {
                if (value == model) return;
                model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        public TransformationBrowserViewModel([NotNull] IMessageService messageService,
            [NotNull] IStringParser stringParser)
        {
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            this.messageService = messageService;
            this.stringParser = stringParser;
            Model = TransformationBrowserInfo.Create();
            // The target starts at the default projects directory. CanTranform keeps its false
            // default until the model raises PropertyChanged while the screen is active.
            Model.TargetDirectory = (string)PathManager.DefaultProjectsDirectory;
        }

        private void RaiseCanExecuteChanged(object o, PropertyChangedEventArgs t)
        {
            // IsValid is read again on every model property change; the setter raises a
            // notification only when the value differs.
            CanTranform = Model.IsValid;
        }

        public void BrowserSourceProjectFileName()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = FenviDor.Services.Fs.StringParser.Parse("${res:Trans_BrowserSourceProjectFileNameDialogTitle}");
            dialog.Multiselect = false;
            // The display name comes from a resource and is followed by the fixed "(*.wpj)|*.wpj"
            // pattern, so only .wpj files are listed.
            dialog.Filter = FenviDor.Services.Fs.StringParser.Parse("${res:Trans_BrowserSourceProjectFileNameFilterName}") +
                            "(*.wpj)|*.wpj";
            if (dialog.ShowDialog() == true)
                Model.SourceProjectFileName = dialog.FileName;
        }

        public void BrowserDestinationFolder()
        {
            var dialog = new FolderBrowserDialog {SelectedPath = (string)PathManager.DefaultProjectsDirectory};
            if (dialog.ShowDialog() == DialogResult.OK)
                Model.TargetDirectory = dialog.SelectedPath;
        }

        private bool canTranform;

        public bool CanTranform
        {
            get { return canTranform; }
            private set
            {
                if (value == canTranform) return;
                canTranform = value;
                NotifyOfPropertyChange(() => CanTranform);
            }
        }

        public void Tranform()
        {
            // The file is checked when the action runs. If it is missing, an error is shown and
            // the screen stays open; otherwise TryClose(true) closes it with a true result.
            if (!File.Exists(Model.SourceProjectFileName))
            {
                messageService.ShowError(stringParser.Parse("${res:Trans_SourceProjectFileNotExists}"));
            }
            else
            {
                TryClose(true);
            }
        }


        protected override void OnActivate()
        {
            base.OnActivate();
            // Removing the handler in OnDeactivate keeps one subscription per activation; without
            // it each reactivation would add another.
            Model.PropertyChanged += RaiseCanExecuteChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            Model.PropertyChanged -= RaiseCanExecuteChanged;
        }
    }
}
