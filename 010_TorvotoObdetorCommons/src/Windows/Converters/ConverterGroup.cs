/*
 * Chains child converters so a binding can apply several conversions in sequence. Converters
 * listed as XAML content go into the Converters collection through ContentProperty. Convert runs
 * them first to last, each taking the previous result. ConvertBack runs them last to first, so the
 * chain unwinds in mirror order.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	/// <summary>
	/// 值转换器组
	/// </summary>
	[ContentProperty( "Converters" )]
	[ValueConversion( typeof( object ), typeof( object ) )]
	public class ConverterGroup : DependencyObject, IValueConverter
	{
		#region Converters 依赖属性(区分大小写)

		/// <summary>
		/// The key is private, so only this class can assign the collection, and the public
		/// property is read-only to bindings and styles.
		/// </summary>
		private static readonly DependencyPropertyKey _convertersPropertyKey
			= DependencyProperty.RegisterReadOnly(
				"Converters",
				typeof( Collection<IValueConverter> ),
				typeof( ConverterGroup ),
				new PropertyMetadata() );

		public static readonly DependencyProperty ConvertersProperty = _convertersPropertyKey.DependencyProperty;

		public Collection<IValueConverter> Converters
		{
			get
			{
				return GetValue( ConvertersProperty ) as Collection<IValueConverter>;
			}
			private set
			{
				SetValue( _convertersPropertyKey, value );
			}
		} // Converters

		#endregion

		#region 构造函数

		public ConverterGroup()
		{
			// Each group gets its own collection here, so XAML content only adds to it and
			// instances never share a list.
			Converters = new Collection<IValueConverter>();
		} // ConverterGroup()

		#endregion // 构造函数

		#region 方法

		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if(Converters.Count == 0)
			{
				// An empty group gives UnsetValue rather than passing the value through unchanged.
				return DependencyProperty.UnsetValue;
			}

			var objs = value;
			foreach(var v in Converters)
			{
				// Every step gets the final targetType, parameter and culture, not a per-step
				// type. With [A, B], the result is B(A(value)).
				objs = v.Convert( objs, targetType, parameter, culture );
			} // foreach
			return objs;
		} // Convert()

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if(Converters.Count == 0)
			{
				return DependencyProperty.UnsetValue;
			}

			var objs = value;
			for(var i = Converters.Count - 1; i >= 0; i--)
			{
				// Walking backwards inverts the forward chain: with [A, B], the result is
				// A.ConvertBack(B.ConvertBack(value)).
				objs = Converters[i].ConvertBack( objs, targetType, parameter, culture );
			} // for
			return objs;
		} // ConvertBack()

		#endregion // 方法

	} // ConverterGroup
}
