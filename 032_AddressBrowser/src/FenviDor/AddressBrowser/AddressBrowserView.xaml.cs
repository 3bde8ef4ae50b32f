/*
 * Code-behind that only loads the XAML; the view model hooks its named parts addressView and
 * RegisterBox.
 */
using System.Windows.Controls;
using Torvoto.Controls;
using FenviDor.Models.HMI;
using System.Windows;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// AddressBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class AddressBrowserView : UserControl
    {
        public AddressBrowserView()
        {
            InitializeComponent();
        }
    }
}
