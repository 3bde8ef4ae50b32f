/*
 * Code-behind for a window-creation view. LostFocus handlers put a default back into numeric
 * inputs left empty or invalid. KeyUp handlers on the width and height up-down controls record a
 * typed value above the control's Maximum, and the matching LostFocus handler then clamps the text
 * to that Maximum. The two int fields carry this value from KeyUp to LostFocus and are reset to 0
 * once handled. Locate gives LocatingHelper.LocateOnViewLoaded a factory that maps location-table
 * frames to this view's elements.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Window;
using FenviDor.Locating;
using Xceed.Wpf.Toolkit;

namespace FenviDor.HMI.Window
{
	/// <summary>
	/// Interaction logic for CreateWindowView.xaml
	/// </summary>
	public partial class CreateWindowView : ILocator
	{
		/// <summary>
		/// Pending over-range width from WindowWidth_KeyUp; 0 means nothing to clamp.
		/// </summary>
		int _titleWidth = 0;

		/// <summary>
		/// Pending over-range height from WindowHeight_KeyUp, handled the same way as the width.
		/// </summary>
		int _titleHeight = 0;
		
		public CreateWindowView()
		{
			InitializeComponent();
		}

		private void WindowWidth_LostFocus(object sender, RoutedEventArgs e)
		{
			// An emptied box falls back to 6 and drops any pending clamp.
			if (WindowWidth.Text == "")
			{
				WindowWidth.Text = "6";
				_titleWidth = 0;
			}

            IntegerUpDown ComboBox = sender as IntegerUpDown;
			// Example: with Maximum 100 and "150" typed, KeyUp stored 150, so 150 >= 100 sets the
			// text to "100" and clears the field.
			if (_titleWidth >= ComboBox.Maximum)
			{
                WindowWidth.Text = ComboBox.Maximum.ToString();
				_titleWidth = 0;
			}
		}

		private void WindowHeight_LostFocus(object sender, RoutedEventArgs e)
		{
			if (WindowHeight.Text == "")
			{
				WindowHeight.Text = "6";
				_titleHeight = 0;
			}

            IntegerUpDown ComboBox = sender as IntegerUpDown;
            if (_titleHeight >= ComboBox.Maximum)
			{
                WindowHeight.Text = ComboBox.Maximum.ToString();
				_titleHeight = 0;
			}
		}

		private void PopupX_LostFocus(object sender, RoutedEventArgs e)
		{
			if (PopupX.Text == "")
			{
				PopupX.Text = "0";
			}
		}

		private void PopupY_LostFocus(object sender, RoutedEventArgs e)
		{
			if (PopupY.Text == "")
			{
				PopupY.Text = "0";
			}
		}

		private void WindowBorderThickness_LostFocus(object sender, RoutedEventArgs e)
		{
			if (WindowBorderThickness.Text == "")
			{
				WindowBorderThickness.Text = "0";
			}
		}

        private void Id_LostFocus(object sender, RoutedEventArgs e)
        {
            // On a failed parse Num is 0, so only the first branch resets the text.
            int Num;
            if (!int.TryParse(Id.Text, out Num))
            {
                Id.Text = "0";
            }

            // Text such as "-3" parses, so this second check is what resets it to "0".
            if (Num < 0)
            {
                Id.Text = "0";
            }
        }

		#region ILocator

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
            // The dictionary is built in a lambda, so the elements are read only when the helper
            // invokes it; each key is a location frame and each value the control that shows it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {

                 #region 基本信息定位元素映射定位路径Map

                {WindowLocationTable.ProperitesTable.NormalTable.BottomCascadedWindow, this. BottomCascadedWindow },
                {WindowLocationTable.ProperitesTable.NormalTable.MiddleCascadedWindow, this. MiddleCascadedWindow },
                {WindowLocationTable.ProperitesTable.NormalTable.TopCascadedWindow, this. TopCascadedWindow },
                {WindowLocationTable.ProperitesTable.NormalTable.SecurityLevel, this. SecurityLevel },
                {WindowLocationTable.ProperitesTable.NormalTable.NewSecurityLevel, this. NewSecurityLevel },
                {WindowLocationTable.ProperitesTable.NormalTable.TitleSettingInfo, this.Title},
                    
                #endregion

                #region 定时器定位路径Map
                {WindowLocationTable.ProperitesTable.TimerLocation.TimerList, this. dg},
                #endregion

                #region 动作映射定位路径

                {WindowLocationTable.ProperitesTable.ActionTable.Action, this. Actions},

                #endregion

                 #region 背景映射定位路径

                {WindowLocationTable.ProperitesTable.BackgroundLocation.ImageId, this.Image2},

                #endregion

                #region 数据源定位映射定位位移

                {Hmi.Models.Components.Parts.DataTransmissionPart.DataTransmissionListLocationTable.DataTransmission,this.dgdg},

                #endregion
            });
		}
		#endregion

        private void WindowWidth_KeyUp(object sender, KeyEventArgs e)
		{
		    try
		    {
		        var ComboBox = sender as IntegerUpDown;
		        // Convert.ToInt32 throws on non-numeric or overflowing text, and the catch below
		        // then stores Maximum, so LostFocus clamps to it.
		        var Num = Convert.ToInt32((e.OriginalSource as WatermarkTextBox).Text);
		        // In-range values leave the field as it is; only LostFocus resets it.
		        if (Num > ComboBox.Maximum)
		        {
		            _titleWidth = Num;
		        }
		    }
		    catch 
		    {
		        _titleWidth = (sender as IntegerUpDown).Maximum.Value;
		    }
		}

		private void WindowHeight_KeyUp(object sender, KeyEventArgs e)
		{
            try
            {
                var ComboBox = sender as IntegerUpDown;
                // Same rules as the width handler: over-range or unparsable input marks the height
                // for clamping on LostFocus.
                var Num = Convert.ToInt32((e.OriginalSource as WatermarkTextBox).Text);
                if (Num > ComboBox.Maximum)
                {
                    _titleHeight = Num;
                }
            }
            catch
            {
                _titleHeight = (sender as IntegerUpDown).Maximum.Value;
            }
		}
	}
}
