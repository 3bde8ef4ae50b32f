/*
 * Backs a dialog where the user picks a source .wpj project file and a target folder before
 * confirming a transformation. The browse actions write into Model. While the screen is active,
 * each Model property change recomputes CanTranform from Model.IsValid, and Caliburn.Micro uses
 * that value to enable the Tranform action. Tranform checks that the source file exists and then
 * closes the screen with a true result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.Services;

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    public class TransformationBrowserViewModel : Caliburn.Micro.Screen
    {
        #region Fields (4)

        private readonly IMessageService messageService;
        private readonly IStringParser stringParser;
        private TransformationBrowserInfo model;
        private bool canTranform;

        #endregion Fields

        #region Properties (2)

        [NotNull]
        public TransformationBrowserInfo Model
        {
            get { return model; }
            private set
            {
                // The comparison is by reference, so assigning the same instance raises no change
                // notification.
                if (value == model) return;
                model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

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

        #endregion Properties

        #region Constructors (1)

        public TransformationBrowserViewModel([NotNull] IMessageService messageService, [NotNull] IStringParser stringParser)
        {
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");

            this.stringParser = stringParser;
            this.messageService = messageService;
            // This runs before OnActivate subscribes to Model.PropertyChanged, so the default
            // target does not update CanTranform. It stays false until the model raises a change
            // while the screen is active.
            Model = TransformationBrowserInfo.Create();
            Model.TargetDirectory = (string)PathManager.DefaultProjectsDirectory;
        }

        #endregion Constructors

        private void ModelPropertyChanged(object o, PropertyChangedEventArgs e)
        {
            // IsValid is re-read on every change, whichever property changed.
            CanTranform = Model.IsValid;
        }

        #region Methods (5)

        // Public Methods (3) 

        public void BrowserSourceProjectFileName()
        {
            Microsoft.Win32.OpenFileDialog d = new Microsoft.Win32.OpenFileDialog();
            d.Title = Fs.StringParser.Parse("${res:Trans_BrowserSourceProjectFileNameDialogTitle}");
            d.Multiselect = false;
            // A filter string has the form "display|pattern", so the localized name plus "(*.wpj)"
            // is shown and only *.wpj files are listed.
            d.Filter = Fs.StringParser.Parse("${res:Trans_BrowserSourceProjectFileNameFilterName}") + "(*.wpj)|*.wpj";
            // ShowDialog returns a nullable bool. Comparing with true treats both cancel (false)
            // and null as no selection, which leaves the model untouched.
            var result = d.ShowDialog();
            if (result == true)
            {
                Model.SourceProjectFileName = d.FileName;
            }
        }

        public void BrowserDestinationFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The dialog always opens at the default projects directory, not at the currently
            // chosen TargetDirectory.
            dialog.SelectedPath = (string)PathManager.DefaultProjectsDirectory;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Model.TargetDirectory = dialog.SelectedPath;
            }
        }

        public void Tranform()
        {
            // The file is checked on disk at confirm time. If it is missing, a localized error is
            // shown and the screen stays open.
            if (!File.Exists(Model.SourceProjectFileName))
            {
                messageService.ShowError(stringParser.Parse("${res:Trans_SourceProjectFileNotExists}"));
                return;
            }

            // Closing with true signals acceptance to the caller that opened this screen as a
            // dialog.
            TryClose(true);
        }

        // Protected Methods (2) 

        protected override void OnActivate()
        {
            base.OnActivate();
            // The handler is attached here and detached on deactivate, so it runs only while the
            // screen is active and the model holds no reference to it afterwards.
            Model.PropertyChanged += ModelPropertyChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            Model.PropertyChanged -= ModelPropertyChanged;
        }

        #endregion Methods
    }
}
