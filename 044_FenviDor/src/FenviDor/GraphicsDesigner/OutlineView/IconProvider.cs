/*
 * Surfaces the icon of a design item's visual to the outline view and re-raises change
 * notification when that icon changes; a converter alongside turns a lock flag into localized lock
 * or unlock text.
 */
namespace FenviDor.GraphicsDesigner.OutlineView {
	
	using System;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Media;
	using System.Linq.Expressions;
	using ContinuousLinq.Reactive;
	using Torvoto.Annotations;
	using ICSharpCode.WpfDesign;
	
	
	public class IconProvider : ProviderBase {
		
		static IconProvider() {
			// Runs once per type: whenever Visual.Icon changes on an instance, OnPropertyChanged
			// is called, which raises notification for Icon.
			ReactiveObject.Register<IconProvider>()
				.Call(t => t.OnPropertyChanged())
				.OnChanged(t => t.Visual.Icon);
		}
		
		public IconProvider([NotNull] DesignItem designItem) : 
				base(designItem) {
		}
		
		private void OnPropertyChanged() {
			OnPropertyChanged(() => Icon);
		}

		public ImageSource Icon {
			get {
				if (Visual == null) {
					return null;
				}
				return Visual.Icon;
			}
		}
	}
	
	internal class LockStatusConverter : IValueConverter {
		
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			bool getter;
			// Null or any non-bool value counts as false; false gives the LockAll text and true
			// gives the UnlockAll text.
			if (value is bool) {
				getter = (bool)value;
			}
			else {
				if (value is bool?) {
					bool? val = ((bool?)(value));
					if (val.HasValue) {
						getter = val.Value;
					}
					else {
						getter = false;
					}
				}
				else {
					getter = false;
				}
			}
			if (!getter) {
				return ICSharpCode.Core.StringParser.Parse("${res:Outline.LockAll}");
			}
			else {
				return ICSharpCode.Core.StringParser.Parse("${res:Outline.UnlockAll}");
			}
		}
		
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new System.NotSupportedException();
		}
	}
}
