/*
 * Shows a window that, once loaded, replaces the tb_Web text with a contact address when the
 * product's OEM name matches one of two values.
 */
using FenviDor.Services.Fs;
using System.Windows;

namespace FenviDor.UserInputInfo
{
    public partial class GlobalOnlineWindow
    {
        public GlobalOnlineWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any other OEM name leaves tb_Web as it already is.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (ProductInformation.OemName == "305")
            {
                tb_Web.Text = "technical_support@oem-partner.example";
            }
            else if (ProductInformation.OemName == "306")
            {
                tb_Web.Text = "marketing@vendor.example";
            }
        }
    }
}
