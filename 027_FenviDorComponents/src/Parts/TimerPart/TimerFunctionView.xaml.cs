/*
 * Code-behind for the timer function form. It keeps two pairs of check boxes from being checked
 * together. It also lets the locating system reach specific input controls by mapping
 * location-table frames to the named elements of the XAML.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
    using FenviDor.HMI.Controls;
    using FenviDor.Locating;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// TimerFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class TimerFunctionView : UserControl, ILocator
    {
        public TimerFunctionView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The circular and reverce options exclude each other. Checking one unchecks the other,
        /// while unchecking one leaves the other as it is.
        /// </summary>
        private void circularCB_Click(object sender, RoutedEventArgs e)
        {
            if (reverceCB.IsChecked == true)
                reverceCB.IsChecked = false;
            
        }

        private void reverceCB_Click(object sender, RoutedEventArgs e)
        {
            if (circularCB.IsChecked == true)
                circularCB.IsChecked = false;
        }

        /// <summary>
        /// The minus-side pair gets the same exclusion, independent of the first pair.
        /// </summary>
        private void MinuscircularCB_Click(object sender, RoutedEventArgs e)
        {
            if (MinusreverceCB.IsChecked == true)
                MinusreverceCB.IsChecked = false;
        }

        private void MinusreverceCB_Click(object sender, RoutedEventArgs e)
        {
            if (MinuscircularCB.IsChecked == true)
                MinuscircularCB.IsChecked = false;
        }

        /// <summary>
        ///实现 定位 到<see cref="ILocator"/>。
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The dictionary is built inside a lambda, so the named elements are read only when
            // LocateOnViewLoaded invokes it, not when Locate is called. The BitAddress and
            // WordAddress frames map to BA and WA, and each other frame maps to the element of the
            // same name.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
            {
                { TimerFunctionLocationTable.MacroSetting, this.MacroSetting},
                { TimerFunctionLocationTable.BitAddress, this.BA },
                { TimerFunctionLocationTable.WordAddress, this.WA },
                { TimerFunctionLocationTable.SettingValue, this.SettingValue },
                { TimerFunctionLocationTable.SubtractionValue, this.SubtractionValue },
                { TimerFunctionLocationTable.MinusSubtractionValue, this.MinusSubtractionValue },
                { TimerFunctionLocationTable.MaxValue, this.MaxValue },
                { TimerFunctionLocationTable.MinusMaxValue, this.MinusMaxValue },
                { TimerFunctionLocationTable.MinValue, this.MinValue },
                { TimerFunctionLocationTable.MinusMinValue, this.MinusMinValue },
                {TimerFunctionLocationTable.AudioID, this.AudioID},
            });
        }

    }
}
