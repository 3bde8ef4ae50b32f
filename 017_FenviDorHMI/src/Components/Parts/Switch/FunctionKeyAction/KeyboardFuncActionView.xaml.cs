/*
 * Code-behind for the keyboard function view. Besides loading its XAML, it answers locate requests
 * by mapping the Keyboard location frame to the KeyboardTxb element once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    /// <summary>
    /// KeyboardFuncActionView.xaml 的交互逻辑
    /// </summary>
    public partial class KeyboardFuncActionView : UserControl, ILocator
    {
        public KeyboardFuncActionView()
        {
            InitializeComponent();
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The frame-to-element map is built in a callback that LocateOnViewLoaded invokes. The
            // element lookup therefore waits for the view to load rather than reading KeyboardTxb
            // immediately.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () =>
   {
       return new Dictionary<IdentityLocationFrame, FrameworkElement>
       {
                               {SwitchSettingsLocationTable.Keyboard, KeyboardTxb}
       };
   });
        }
    }
}
