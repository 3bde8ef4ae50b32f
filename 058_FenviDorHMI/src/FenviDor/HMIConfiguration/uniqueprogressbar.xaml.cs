/*
 * A progress bar the user can click to jump its Value: the click point is scaled into the
 * Minimum–Maximum range, and a shared DoubleAnimation resource animates Value to it. Clicks do
 * nothing while CanChangeProgress is false. ValueChangedComplated handlers are hooked to that
 * animation's Completed event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace FenviDor.HMIConfiguration
{
    /// <summary>
    /// UniqueProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class UniqueProgressBar : ProgressBar
    {
        public static readonly DependencyProperty CanChangeProgressProperty =
            DependencyProperty.Register("CanChangeProgress", typeof(bool), typeof(UniqueProgressBar),
                                        new PropertyMetadata(true));

        public bool CanChangeProgress
        {
            get { return (bool)GetValue(CanChangeProgressProperty); }
            set { SetValue(CanChangeProgressProperty, value); }
        }

        public event EventHandler ValueChangedComplated;

        public UniqueProgressBar()
        {
            InitializeComponent();
        }

        private void ProgressBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CanChangeProgress)
            {
                var pos = e.GetPosition(this);
                double v;
                // Example: Minimum 0, Maximum 100, ActualWidth 200, click at X 50 gives 0 + 50 *
                // 100 / 200 = 25; vertical bars use Y and ActualHeight instead.
                if (Orientation == Orientation.Horizontal)
                    v = Minimum + pos.X * (Maximum - Minimum) / ActualWidth;
                else
                    v = Minimum + pos.Y * (Maximum - Minimum) / ActualHeight;

                var da = (DoubleAnimation)FindResource("ProgressChangedAnimation");
                if (ValueChangedComplated != null)
                {
                    // remove event to fire only once
                    da.Completed -= ValueChangedComplated;
                    // The resource animation is reused on every click, so removing before adding
                    // leaves one subscription per handler.
                    da.Completed += ValueChangedComplated;
                }
                da.To = v;

                BeginAnimation(ValueProperty, da);
            }
        }

        private void da_Completed(object sender, EventArgs e)
        {
            // The sender is the finished animation's clock; its Timeline gives back the To target.
            var da = (DoubleAnimation)((AnimationClock)sender).Timeline;
            // Removing the animation releases Value, so the target can then be kept as the local
            // value.
            BeginAnimation(ValueProperty, null);
            Value = da.To.Value;
        }
    }
}
