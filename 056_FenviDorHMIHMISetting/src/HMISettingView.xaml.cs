/*
 * Code-behind for the HMI settings dialog view. Its only code builds the controls declared in the
 * XAML; HMISettingViewModel creates the view and writes straight into its named controls.
 */
using System.Windows;
using System.Windows.Controls;

using Torvoto.Controls;
using ICSharpCode.Core;
using Caliburn.Micro;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Services.Fs;
using FenviDor.View;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.DAL;
using Torvoto.Infrastructure;
using Csla.Core;

namespace FenviDor.HMI.HMISetting
{
    /// <summary> HMISettingView.xaml 的交互逻辑 </summary>
    public partial class HMISettingView : UserControl
    {
        #region Constructors

		/// <summary>
        /// 默认构造
        /// </summary>
        public HMISettingView()
        {
            // This must run before anything reads a named control, because InitializeComponent is
            // the step that creates and assigns them.
            this.InitializeComponent();
        }
     
        #endregion Constructors
    }
}
