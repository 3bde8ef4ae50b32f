/*
 * Edits the payment section of an HMI configuration and opens its helpers. The constructor
 * validates the model and shows the controls bound to IsOemGlobalVis only when no OEM name is set.
 * It also replaces an over-long reminder and hooks change events, so the notice register address
 * is revalidated whenever it or the start-up notice flag changes. HelperDoc extracts and opens a
 * PDF help file, and InputHelper opens the QR-code dialog.
 */
using System.ComponentModel;
using System.IO;
using Caliburn.Micro;
using FenviDor.HMI.Controls;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Services;
using FenviDor.Services.Fs;
using Csla.Core;
using Csla.Rules;
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Forms;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    public class PaymentConfigViewModel : ScreenBase<PaymentConfigInfo>
    {
        private Visibility isOemGlobalVis;

        public PaymentConfigViewModel(HMIConfigInfo model) : base(model.PaymentConfig)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Build.Payment}");
            Model.CheckRules();
            if (string.IsNullOrEmpty(ProductInformation.OemName))
            {
                IsOemGlobalVis = Visibility.Visible;
            }
            else
            {
                IsOemGlobalVis = Visibility.Collapsed;
            }
            // Applies the same 64-byte limit as the view, replacing a longer saved reminder with a
            // fixed default text.
            if (System.Text.Encoding.Default.GetBytes(Model.ReminderInformation).Length > 64)
            {
                Model.ReminderInformation = "请付款";
            }
            // Detaching before attaching keeps each handler attached to this instance at most
            // once.
            Model.NoticeRegisterAddress.PropertyChanged -= NoticeRegisterAddress_PropertyChanged;
            Model.NoticeRegisterAddress.PropertyChanged += NoticeRegisterAddress_PropertyChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Whether the address is valid depends on the start-up notice flag, so toggling the
            // flag reruns the address rules.
            if (e.PropertyName == PaymentConfigInfo.IsStartUpNoticeProperty.Name)
            {
                // 重新校验地址
                Model.CheckRulesAndNotifyChanged(PaymentConfigInfo.NoticeRegisterAddressProperty);
            }
        }

        private void NoticeRegisterAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Model.CheckRulesAndNotifyChanged(PaymentConfigInfo.NoticeRegisterAddressProperty);
        }

        protected override object CreateView()
        {
            return new PaymentConfigView();
        }

        public Visibility IsOemGlobalVis
        {
            get
            {
                return isOemGlobalVis;
            }
            set
            {
                isOemGlobalVis = value;
                NotifyOfPropertyChange("IsOemGlobalVis");
            }
        }

        public void InputHelper()
        {
            var wm = IoC.Get<IWindowManager>();
            PaymentQRCodeViewModel paymentQRCodeViewModel = new PaymentQRCodeViewModel();
            wm.ShowDialog(paymentQRCodeViewModel,null, WindowManagerSettings.DefaultShowDialogSettings);
        }
        /// <summary>
        /// The archive is PaymentHelp in the help directory, and its PDF is extracted under the
        /// config directory's Help folder.
        /// </summary>
        public void HelperDoc()
        {
            var path = System.IO.Path.Combine(PathManager.HelpDirectory, "PaymentHelp");
            FileInfo zipFileInfo = null;
            if (!string.IsNullOrEmpty(path))
            {
                zipFileInfo = new FileInfo(path);
            }

            DirectoryName unzipDir =
                new DirectoryName(System.IO.Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "Help"));
            string helpFile = System.IO.Path.Combine(unzipDir, "PaymentHelpDocument.pdf");
            FileInfo helpFileInfo = null;

            if (System.IO.File.Exists(helpFile))
            {
                helpFileInfo = new FileInfo(helpFile);
            }

            // An extracted PDF older than the archive causes the whole Help folder to be deleted,
            // so the next step extracts it again. Deletion errors are ignored.
            if (helpFileInfo != null && zipFileInfo != null && helpFileInfo.LastWriteTime < zipFileInfo.LastWriteTime)
            {
                try
                {
                    Directory.Delete(unzipDir, true);
                }
                catch
                {
                }
            }
            // Extracts only when the PDF is missing, so later calls reuse the copy already on
            // disk.
            if (!File.Exists(helpFile) && !string.IsNullOrEmpty(path))
            {
                DefaultContextualHelpService.UnZip(new FileName(path), unzipDir);
            }
            //display in default help file viewer ,like pdf reader
            Help.ShowHelp(null, helpFile);
        }
    }
}
