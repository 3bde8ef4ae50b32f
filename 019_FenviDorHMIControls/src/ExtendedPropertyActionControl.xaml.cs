using System.Windows;
using System.Windows.Controls;
using Torvoto.Controls.DataGrid;
using FenviDor.Services.Fs;
using FenviDor.Hmi.SnippetCodeAction;
using FenviDor.Hmi.Actions.Infos;
using FenviDor.Hmi;
using AppService;
using FenviDor.Hmi.Main;
using FenviDor.Hmi.Library;
using FenviDor.Hmi.Library.ExtendedActions;
using FenviDor.Hmi.Controls;
using FenviDor.Hmi.Actions.Designer;
using FenviDor.Hmi.Actions.Cmds;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.DataSamples;
using FenviDor.GraphicsDesigner.Presentation.Core;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.Hmi.Editing;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// ExtendedPropertyActionControl.xaml 的交互逻辑
    /// </summary>
    public partial class ExtendedPropertyActionControl : UserControl
    {
        public ExtendedPropertyActionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no default metadata, so the value stays null until a binding or caller sets it.
        /// </summary>
        public static readonly DependencyProperty ExtendedPropertyActionProperty =
            DependencyProperty.Register(
                "ExtendedPropertyAction",
                typeof(ExtendedPropertyAction),
                typeof(ExtendedPropertyActionControl));
        public ExtendedPropertyAction ExtendedPropertyAction
        {
            get
            {
                return (ExtendedPropertyAction)GetValue(ExtendedPropertyActionProperty);
            }
            set
            {
                SetValue(ExtendedPropertyActionProperty, value);
            }
        }

        /// <summary>
        /// Builds a new collection of popup-window numbers on every read. The PopWindow combo in
        /// the XAML binds to it through ElementName=root.
        /// </summary>
        public WindowsNumberCollection WindowsNumberList
        {
            get
            {
                return WindowsNumberCollection.Fetch(FenviDor.Hmi.Window.WindowType.PopW);
            }
        }
    }
}
