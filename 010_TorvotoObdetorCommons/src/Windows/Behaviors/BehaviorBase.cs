/*
 * Lets XAML switch a behavior on or off on an element through an attached IsEnabled flag. Setting
 * it true adds a new TClass to the element's Interaction behaviors collection, and setting it
 * false removes the one added this way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class BehaviorBase<TClass, TDependencyObject> : Behavior<TDependencyObject>
        where TClass : Behavior<TDependencyObject>, new()
        where TDependencyObject : DependencyObject
    {
        /// <summary>
        /// The owner is the closed generic type, so each TClass gets its own IsEnabled property. It
        /// defaults to false, and every change runs OnIsEnabledPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof (bool), typeof (BehaviorBase<TClass, TDependencyObject>),
                new FrameworkPropertyMetadata(Boxes.False, OnIsEnabledPropertyChanged));

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject sender,
    DependencyPropertyChangedEventArgs e)
        {
            var behaviors = Interaction.GetBehaviors(sender);

            if ((bool) e.NewValue)
            {
                // The type check keeps repeated true settings from stacking duplicate instances on
                // one element.
                if (!behaviors.OfType<TClass>().Any())
                    behaviors.Add(new TClass());
            }
            else
            {
                for (var i = 0; i < behaviors.OfType<TClass>().Count(); i++)
                    behaviors.Remove(behaviors.OfType<TClass>().ToArray()[i]);
            }
        }
    }
}
