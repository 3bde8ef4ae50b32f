/*
 * Code-behind for a web camera's normal settings view, with two jobs. Locate waits for the view to
 * load, then maps six web-camera location frames to their address controls so a locating request
 * can be resolved to an element. The two IntegerUpDown handlers work as a pair through
 * _titleWidth. KeyUp records an empty, out-of-range or unparsable entry. LostFocus then writes the
 * maximum into PortName when that recorded value reaches the maximum, or writes 0 when the text is
 * empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using Torvoto.Annotations;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.WebCameraPart {
    /// <summary>
    /// WebCameraNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class WebCameraNormalView : ILocator {
        /// <summary>
        /// Pending value recorded by KeyUp for LostFocus; it is reset to 0 when the typed value
        /// lies within range.
        /// </summary>
        private int _titleWidth = 0;
        public WebCameraNormalView()
        {
            InitializeComponent();
        }
        public System.Threading.Tasks.Task Locate([NotNull] LocatingContext locatingContext, System.Threading.CancellationToken token, [NotNull] Action<Error> errorCallback){
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {WebCameraLocationTable.RegisterAddress, RegisterAddress},
                {WebCameraLocationTable.DynamicRtspAddress, DynamicRtspAddress},
                {WebCameraLocationTable.StateAddress,StateAddress},
                {WebCameraLocationTable.ScreenshotFunctionAddress,ScreenshotFunctionAddress},
                {WebCameraLocationTable.RegisterSetLocationAddress, RegisterSetLocationAddress},
                {WebCameraLocationTable.ControlAddress, ControlAddress},
            });
        }

        private void IntegerUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var tmpPortName = sender as Xceed.Wpf.Toolkit.IntegerUpDown;
                var textBox =(TextBox)(e.OriginalSource as Xceed.Wpf.Toolkit.WatermarkTextBox);
                string tmpText =textBox.Text;
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        // Empty text records the control's minimum.
                        _titleWidth = tmpPortName.Minimum.Value;
                    }
                    else
                    {
                        int tmpValue = Convert.ToInt32(tmpText);
                        // Example: with Maximum 65535, typing 70000 stores 70000, which LostFocus
                        // then replaces with 65535.
                        if (tmpValue > tmpPortName.Maximum)
                        {
                            _titleWidth = tmpValue;
                            return;
                        }
                        // Below-minimum values are stored too, but LostFocus acts only on values
                        // at or above the maximum.
                        if (tmpValue < tmpPortName.Minimum)
                        {
                            _titleWidth = tmpValue;
                            return;
                        }
                        _titleWidth = 0;
                    } 
                
               
            }
            catch (Exception)
            {
                // Text that Convert.ToInt32 rejects, such as letters or a number too large for an
                // int, records the maximum, so LostFocus resets the text to it.
                var tmpPortName = sender as Xceed.Wpf.Toolkit.IntegerUpDown;
                _titleWidth = tmpPortName.Maximum.Value;
            }

        }

        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            var tmpPortName = sender as Xceed.Wpf.Toolkit.IntegerUpDown;
            
            if (_titleWidth >= tmpPortName.Maximum)
            {
                PortName.Text = tmpPortName.Maximum.ToString();
                _titleWidth = 0;
            }       
            
            var textBox = (TextBox)(e.OriginalSource as Xceed.Wpf.Toolkit.WatermarkTextBox);
            string tmpText = textBox.Text;
            // An empty box is set to "0" whatever the control's minimum is.
            if (string.IsNullOrEmpty(textBox.Text))
            {
                PortName.Text = "0";
                
            }
           
        }
    }

}
