/*
 * Code-behind for the control settings view. When a locate request reaches it, it hands
 * LocatingHelper the view and a map from the KeyboardId location frame to the KeyboardId element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using FenviDor.Hmi.Locating;
using FenviDor.Services.Fs;
using System.Threading;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// ControlSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class ControlSettingsView : UserControl, ILocator
    {
        public ControlSettingsView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The frame-to-element map is passed as a lambda, so it is only built when
            // LocatingHelper invokes it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.KeyboardId, KeyboardId }
                });
        }
    }
}
