using System.Windows;

namespace AttachedProperties
{
	/// <summary>
	/// Holds the attached property that carries the view model of an element.
	/// </summary>
	internal class ViewModelAttachedHost : DependencyObject
	{
		/// <summary>
		/// Identifies the ViewModel attached property.
		/// </summary>
		public static readonly DependencyProperty ViewModelProperty = DependencyProperty.RegisterAttached(
			"ViewModel", typeof(object), typeof(ViewModelAttachedHost), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets the view model attached to the specified element.
		/// </summary>
		/// <param name="obj">a dependency object.</param>
		public static object GetViewModel(object obj)
		{
			// The argument must be a DependencyObject; any other type, or null, throws from the
			// cast, and an element with nothing attached gives the property default.
			return ((DependencyObject)obj).GetValue(ViewModelProperty);
		}

		/// <summary>
		/// Attaches a view model to the specified element.
		/// </summary>
		/// <param name="obj">a dependency object.</param>
		/// <param name="value">the view model.</param>
		public static void SetViewModel(object obj, object value)
		{
			((DependencyObject)obj).SetValue(ViewModelProperty, value);
		}
	}
}
