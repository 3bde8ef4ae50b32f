/*
 * Dialog view model for a switch's window-function action, editing a SwitchWindowFuncInfo. The
 * constructor stores the model and fetches the three option lists the view binds to: action types,
 * window-function types and window numbers. When the view loads, its hosting window gets a
 * localized title, a fixed size and no taskbar entry. OK closes the dialog with a true result and
 * is allowed only while at least one window number exists.
 */
using Caliburn.Micro;
using FenviDor.Components.DataSource;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.View;
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Core;
using System;


namespace FenviDor.Components.Parts.SwitchPart
{
    public class SwitchWindowFunctionViewModel : DialogScreenBase<SwitchWindowFuncInfo>
    {
        public SwitchActionTypeCollection SwitchActionTypeCollection
        {
            get;
            set;
        }
        public SwitchWindowFuncTypeCollection SwitchWindowFuncTypeCollection
        {
            get;
            set;
        }
       
        public WindowsNumberCollection WindowsNumberCollection
        {
            get;
            set;
        }
       
        public SwitchWindowFunctionViewModel(
            SwitchWindowFuncInfo model)
        {
            this.Model = model;

            this.SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            this.SwitchWindowFuncTypeCollection =
                SwitchWindowFuncTypeCollection.Fetch();
            WindowsNumberCollection = WindowsNumberCollection.Fetch();
        }

        protected override object CreateView()
        {
            return new SwitchWindowFunctionView();
    
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            var userControl = view as UserControl;
            if (userControl != null)
            {
                // Applies only when the view is the direct content of a Window; hosted any other
                // way, these window settings are skipped.
                var win = userControl.Parent as Window;
                if (win != null)
                {
                    win.Title = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWindowFunctionView.Title}");
                    win.ResizeMode = ResizeMode.NoResize;
                    win.ShowInTaskbar = false;

                }
            }
           
        }
      
        public void Ok()
        {
            TryClose(true);
        }

        /// <summary>
        /// With no window numbers there is nothing to pick, so OK stays disabled.
        /// </summary>
        public bool CanOk()
        {
            if (WindowsNumberCollection.Count == 0)
                return false;
            else
                return true;

        }

        /// <summary>
        /// Asks the app service to open the HMI configuration view for a fixed identifier; this
        /// dialog's model is not changed here.
        /// </summary>
        public void ModifyReturnWindow()
        {
            Torvoto.Core.AppService.Invoke("OpenHMIConfigurationView",      new Guid("F27D9B36-BF24-4E4F-A72A-0DC1483EA627"));
        }
    
        /// <summary>
        /// Key used to look up help for this dialog.
        /// </summary>
        public string HelpContextKey
        {
            get { return "WindowOperationSwitch"; }
        }

    }
}
