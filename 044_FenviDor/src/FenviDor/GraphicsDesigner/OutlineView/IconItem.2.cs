/*
 * A WPF control that carries an icon image and a text label as dependency properties, so a
 * template can bind both and their values can be styled, bound or animated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public class IconItem : Control
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(IconItem));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(IconItem));

        static IconItem()
        {
        	// Pointing the default style key at IconItem makes WPF look up a theme style for this
        	// type instead of the plain Control one; without such a style the control has no
        	// template.
        	DefaultStyleKeyProperty.OverrideMetadata(typeof(IconItem), new FrameworkPropertyMetadata(typeof(IconItem)));
        }
        
        public ImageSource Icon
        {
            set { SetValue(IconProperty, value); }
            get { return (ImageSource)GetValue(IconProperty); }
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }
    }
}
