/*
 * Base class for converters that act both as markup extensions and as single- and multi-value
 * converters. Each subclass gets one lazily built singleton through the self-referencing type
 * argument. The interface methods forward to public virtual methods, so a subclass overrides only
 * the directions it supports and inherits UnsetValue for the rest. Short overloads let code call
 * conversions directly with null targetType and culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public abstract class ValueConverter<TInstance> : MarkupExtension, IValueConverter, IMultiValueConverter
		where TInstance : ValueConverter<TInstance>
	{
		/// <summary>
		/// Each closed generic type has its own static field, so every subclass has a separate
		/// singleton; Lazy builds it on first use through a public parameterless constructor.
		/// </summary>
		static readonly Lazy<TInstance> _instance = new Lazy<TInstance>();

		public static TInstance Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		object IValueConverter.Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return Convert( value, targetType, parameter, culture );
		}

		object IValueConverter.ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return ConvertBack( value, targetType, parameter, culture );
		}

		object IMultiValueConverter.Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			return MultiConvert( values, targetType, parameter, culture );
		}

		object[] IMultiValueConverter.ConvertBack( object value, Type[] targetTypes, object parameter,
												   CultureInfo culture )
		{
			return MultiConvertBack( value, targetTypes, parameter, culture );
		}

		public virtual object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// UnsetValue tells the binding no value was produced, so it uses its fallback instead
			// of a null.
			return DependencyProperty.UnsetValue;
		}

		public virtual object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return DependencyProperty.UnsetValue;
		}

		public virtual object MultiConvert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			return DependencyProperty.UnsetValue;
		}

		public virtual object[] MultiConvertBack( object value, Type[] targetTypes, object parameter,
												  CultureInfo culture )
		{
			// Null here leaves the multi-binding sources unchanged.
			return null;
		}

		public object Convert( object value )
		{
			// Overrides that read targetType or culture get null from these overloads and must
			// allow for it.
			return Convert( value, null );
		}

		public object Convert( object value, object parameter )
		{
			return Convert( value, null, parameter, null );
		}

		public object ConvertBack( object value )
		{
			return ConvertBack( value, null );
		}

		public object ConvertBack( object value, object parameter )
		{
			return ConvertBack( value, null, parameter, null );
		}

		public object MultiConvert( object[] values )
		{
			return MultiConvert( values, null );
		}

		public object MultiConvert( object[] values, object parameter )
		{
			return MultiConvert( values, null, parameter, null );
		}

		public object[] MultiConvertBack( object value )
		{
			return MultiConvertBack( value, null );
		}

		public object[] MultiConvertBack( object value, object parameter )
		{
			return MultiConvertBack( value, null, parameter, null );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			// Each markup use gets a new instance unless a subclass returns Instance, as most
			// converters here do.
			return this;
		}
	}
}
