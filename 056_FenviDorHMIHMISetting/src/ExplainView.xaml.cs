/*
 * Defines an explanation window and its view model, which takes a localized display name from a
 * resource key, builds the view when asked, and closes with a true result when OK is pressed.
 */
using System.Windows;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI.HMISetting
{
    public partial class HMISettingExplainView
    {
        public HMISettingExplainView()
        {
            this.InitializeComponent();
        }
    }

    public class HMISettingExplainViewModel : ScreenBase<object>
    {
        private HMISettingExplainView view;
        public HMISettingExplainViewModel()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMISetting.Predefined.Window.Explain}");
        }
        protected override object CreateView()
        {
            view = new HMISettingExplainView();
            return view;
        }

        /// <summary>
        /// Button handler that closes this screen with true as its result.
        /// </summary>
        public void Btn_Ok()
        {
            TryClose(true);
        }
    }
}
