/*
 * Displays a canvas component's general settings and lets the locating system find three of its
 * input fields. Locate hands the work to LocatingHelper together with this view, and the helper
 * waits for the view to load before it matches a location frame to a control.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    ///     CanvasComponentNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class CanvasComponentNormalView : UserControl, ILocator
    {
        public CanvasComponentNormalView()
        {
            InitializeComponent();   
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The frame-to-control map is passed as a factory, so the named XAML fields are read
            // only when the helper calls it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { CanvasComponentLocationTable.PenAddress, PenAddress }, 
                { CanvasComponentLocationTable.TriggerAddress, TriggerAddress }, 
                { CanvasComponentLocationTable.AddressLength, AddressLength }
            });
        }
    }
}
