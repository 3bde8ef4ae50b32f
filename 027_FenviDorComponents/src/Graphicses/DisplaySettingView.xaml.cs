/*
 * Code-behind for the display-settings tab. On load it switches to the ConditionDisplay visual
 * state when the condition box is already checked. Unchecking the box writes VisibilityType.Always
 * to the bound model. As an ILocator, it hands the locating context a map from location frames to
 * the two controls so either can be located.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// DisplaySettingView.xaml 的交互逻辑
    /// </summary>
    public partial class DisplaySettingView : ILocator
    {
        public DisplaySettingView()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                // IsChecked is nullable, so an indeterminate box, like an unchecked one, leaves
                // the view in its default state.
                if (ckbCondition.IsChecked.HasValue)
                {
                    if (ckbCondition.IsChecked.Value)
                    {
                        VisualStateManager.GoToState(this, "ConditionDisplay", false);
                    }
                }
            };
        }

        /// <summary>
        /// The box stands for VisibilityType.Condition; its converter writes back only a checked box, so clearing it
        /// sets the other member, Always, here.
        /// </summary>
        private void CkbCondition_OnUnchecked(object sender, RoutedEventArgs e)
        {
            // If DataContext is anything other than a DisplaySettingViewModel, the model is left
            // unchanged.
            var viewModel = DataContext as DisplaySettingViewModel;
            if (viewModel != null)
            {
                viewModel.Model.VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType.Always;
            }
        }

        #region ILocator 成员

        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Asynchronous.Error> errorCallback)
        {
            return locatingContext.LocateOnViewLoaded(
                token,
                errorCallback,
                this,
                () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { DisplaySettingLocationTable.ConditionOfDisplay, ckbCondition },
                    { DisplaySettingLocationTable.GraphicsVisibilityCondition, graphicsVisibilityCondition }
                });
        }

        #endregion
    }
}
