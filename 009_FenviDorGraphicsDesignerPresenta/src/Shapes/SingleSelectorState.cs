/*
 * Holds one entry of the selector: its display text and its font. When Font is replaced, the item
 * stops listening to the old font's RequestInvalidateVisual and listens to the new one. It then
 * invalidates itself. Later requests from the font are passed on as a change notification named
 * after the Font property.
 */
using System;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
	/// <summary>
	///     提供
	///     <see cref="SingleSelector" />
	///     元素的选中状态
	/// </summary>
	public class SingleSelectorState : ItemBase {
		public static readonly DependencyProperty LocalizedContentProperty =
			DependencyProperty.Register(
				"LocalizedContent",
				typeof(string),
				typeof(SingleSelectorState),
				new FrameworkPropertyMetadata(string.Empty)
			);

		public static readonly DependencyProperty FontProperty =
			DependencyProperty.Register(
				"Font",
				typeof(FontParameter),
				typeof(SingleSelectorState),
				new FrameworkPropertyMetadata(null, OnFontPropertyChanged)
			);

		/// <summary>
		///     绘制文本
		/// </summary>
		/// <remarks>
		///     用文本用作控件的感知文本
		/// </remarks>
		public string LocalizedContent {
			get { return (string)GetValue(LocalizedContentProperty); }
			set { SetValue(LocalizedContentProperty, value); }
		}

		public FontParameter Font {
			get { return (FontParameter)GetValue(FontProperty); }
			set { SetValue(FontProperty, value); }
		}

		/// <summary>
		/// Passes the change to the instance handler; any sender that is not a SingleSelectorState
		/// throws ArgumentNullException.
		/// </summary>
		private static void OnFontPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			var fontOwnerObject = sender as SingleSelectorState;
			if (!(sender is SingleSelectorState)) {
				throw new ArgumentNullException("sender");
			}
			fontOwnerObject.OnFontPropertyChanged(e);
		}

		/// <summary>
		/// Unsubscribing from the old font keeps a replaced font from still raising notifications
		/// for this item.
		/// </summary>
		private void OnFontPropertyChanged(DependencyPropertyChangedEventArgs e) {
			var oldFont = e.OldValue as FontParameter;
			if (oldFont != null) {
				oldFont.RequestInvalidateVisual -= FontRequestInvalidateVisual;
			}
			var newFont = e.NewValue as FontParameter;
			if (newFont != null) {
				newFont.RequestInvalidateVisual += FontRequestInvalidateVisual;
			}
			InvalidateVisual();
		}

		/// <summary>
		/// Turns a request from inside the font into a Font property-change notification.
		/// </summary>
		private void FontRequestInvalidateVisual(object sender, EventArgs e) {
			OnPropertyChanged(FontProperty.Name);
		}
	}
}
