/*
 * Code-behind for the XAML user control that shows the list of XML export files to choose from; it
 * holds no logic beyond loading its markup.
 */
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Hmi.DeviceTag.SuperConImport;
using FenviDor.Hmi.DeviceTag.SuperConImport.SuperConHelp;
using FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp;
using FenviDor.Services.Fs;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag.SuperConImport
{
    /// <summary>
    /// SuperConImportListView.xaml 的交互逻辑
    /// </summary>
    public partial class SuperConImportListView : UserControl
    {
        public SuperConImportListView()
        {
            // Builds the controls declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
