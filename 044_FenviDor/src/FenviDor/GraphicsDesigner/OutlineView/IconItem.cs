/*
 * A WPF control holding an image and a string as dependency properties, registered once in the
 * static constructor, so a template or binding can read and set them.
 */
namespace FenviDor.GraphicsDesigner.OutlineView {
	
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	
	
	public class IconItem : System.Windows.Controls.Control {
		
		public static readonly System.Windows.DependencyProperty IconProperty;

		public static readonly System.Windows.DependencyProperty TextProperty;
	
		static IconItem() {
			IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(IconItem));
			TextProperty = DependencyProperty.Register("Text", typeof(System.String), typeof(IconItem));
			// Keys the default style to this type, so WPF looks up a theme style for IconItem
			// rather than for Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(IconItem), new FrameworkPropertyMetadata(typeof(IconItem)));
		}
	
		public ImageSource Icon {
			get {
				return (System.Windows.Media.ImageSource)GetValue(IconProperty);
			}
			set {
				SetValue(IconProperty, value);
			}
		}
	
		public string Text {
			get {
				return (System.String)GetValue(TextProperty);
			}
			set {
				SetValue(TextProperty, value);
			}
		}
		
		public IconItem() {
		}
	}
}
