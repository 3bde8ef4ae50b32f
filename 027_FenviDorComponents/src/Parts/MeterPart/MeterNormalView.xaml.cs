/*
 * Code-behind for the normal meter settings view. The LostFocus handlers put a default number back
 * into an up-down box whose text was cleared, so the box does not stay blank. Locate ties five
 * location-table frames to the matching named controls once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.MeterPart
{
    /// <summary>
    /// MeterNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class MeterNormalView : ILocator
    {
        public MeterNormalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the box loses focus with empty text, its text is reset to "0"; text that is not
        /// empty is left as it is.
        /// </summary>
        private void minextDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text == "") ((IntegerUpDown)sender).Text = "0";
        }
        /// <summary>
        /// Unlike the other integer boxes, a cleared box here is reset to "360", not "0".
        /// </summary>
        private void maxextDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text == "") ((IntegerUpDown)sender).Text = "360";
        }
        private void minDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((DoubleUpDown)sender).Text == "") ((DoubleUpDown)sender).Text = "0";
        }
        private void maxDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((DoubleUpDown)sender).Text == "") ((DoubleUpDown)sender).Text = "0";
        }
        private void lowerDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((DoubleUpDown)sender).Text == "") ((DoubleUpDown)sender).Text = "0";
        }
        private void upperDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((DoubleUpDown)sender).Text == "") ((DoubleUpDown)sender).Text = "0";
        }
        /// <summary>
        /// A cleared box here is reset to "20".
        /// </summary>
        private void PartialDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text == "") ((IntegerUpDown)sender).Text = "20";
        }
        private void PartialOutDUP_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((IntegerUpDown)sender).Text == "") ((IntegerUpDown)sender).Text = "0";
        }

        /// <summary>
        /// The frame-to-control dictionary is built inside a lambda, so it is created only when
        /// LocatingHelper invokes it, not when Locate is called. The five entries pair each
        /// MeterNormalLocationTable frame with the control of the same name. The token and
        /// errorCallback are passed through unchanged.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {MeterNormalLocationTable.ReadAddress, ReadAddress},
                    {MeterNormalLocationTable.MinVariablesValue, MinVariablesValue},
                    {MeterNormalLocationTable.MaxVariablesValue, MaxVariablesValue},
                    {MeterNormalLocationTable.LowerVariablesValue, LowerVariablesValue},
                    {MeterNormalLocationTable.UpperVariablesValue, UpperVariablesValue},
                });
        }
    }
}
