/*
 * Code-behind for the Inovance import view, which InovanceCodesysImportViewModel.CreateView
 * instantiates.
 */
using Torvoto.Presentation.Services;
using FenviDor.Services.Fs;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using FenviDor.View;

namespace FenviDor.Hmi.DeviceTag.IsInovanceCodesysImport
{
    /// <summary>
    /// InovanceCodesysImportView.xaml 的交互逻辑
    /// </summary>
    public partial class InovanceCodesysImportView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must run before any control is used.
        /// </summary>
        public InovanceCodesysImportView()
        {
            InitializeComponent();
        }
    }
}
