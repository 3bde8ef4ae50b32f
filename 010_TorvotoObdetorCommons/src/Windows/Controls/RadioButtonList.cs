/*
 * A ListBox subclass that adds orientation, element margin, group name and radio button style
 * settings as dependency properties. Its default look comes from a theme style keyed on this type
 * rather than on ListBox. Each instance gets its own random group name when constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Obdetor.Commons.Windows.Controls
{
    public class RadioButtonList : ListBox
    {
        #region Dependency Properties

        /// <summary>
        /// These fields are assigned in the static constructor, which runs once before the first
        /// instance and also overrides DefaultStyleKey.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty ElementMarginProperty;
        public static readonly DependencyProperty GroupNameProperty;
        public static readonly DependencyProperty RadioButtonStyleProperty;

        static RadioButtonList()
        {
            // Defaults to Horizontal; changing it invalidates both measure and arrange, so the
            // list lays out again.
            OrientationProperty = DependencyProperty.Register(
                                     "Orientation",
                                     typeof(Orientation),
                                     typeof(RadioButtonList),
                                     new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

            // Defaults to 4 on every side and, like Orientation, triggers a new measure and
            // arrange when changed.
            ElementMarginProperty = DependencyProperty.Register(
                                     "ElementMargin",
                                     typeof(Thickness),
                                     typeof(RadioButtonList),
                                     new FrameworkPropertyMetadata(new Thickness(4), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

            // The metadata default is null, but the constructor replaces it on every instance.
            GroupNameProperty = DependencyProperty.Register(
                                    "GroupName",
                                    typeof(string),
                                    typeof(RadioButtonList),
                                    new UIPropertyMetadata(null));

            RadioButtonStyleProperty = DependencyProperty.Register(
                                        "RadioButtonStyle",
                                        typeof(Style),
                                        typeof(RadioButtonList), new PropertyMetadata(null));

            // Without this override WPF would keep using ListBox's default style key, so a theme
            // style for RadioButtonList would not be applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonList),
                                                        new FrameworkPropertyMetadata(typeof(RadioButtonList)));
        }

        #endregion

        public RadioButtonList()
        {
            // A new GUID string per instance gives each list a distinct name by default. Because
            // this is a local value, a Style setter for GroupName has no effect, while a binding
            // or an explicit XAML attribute replaces it.
            GroupName = Guid.NewGuid().ToString();
        }


        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public Thickness ElementMargin
        {
            get { return (Thickness)GetValue(ElementMarginProperty); }
            set { SetValue(ElementMarginProperty, value); }
        }

          public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

           /// <summary>
           /// Defaults to null and is only stored here.
           /// </summary>
           public Style RadioButtonStyle
        {
            get { return (Style)GetValue(RadioButtonStyleProperty); }
            set { SetValue(RadioButtonStyleProperty, value); }
        }
    }
}
