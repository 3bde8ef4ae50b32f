/*
 * Looks up an item on a bound object by a bound key through reflection: values[0] is the target
 * and values[1] the key, so at least two values are needed.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class GetItemByKeyConverter : ValueConverter<GetItemByKeyConverter>
	{
		public override object MultiConvert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			var target = values[0];
			if(target == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var targetObjectType = target.GetType();
			var key = values[1];
			if(key == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var keyType = key.GetType();
			// With a null parameter the default indexer "Item" is used; "Rows[]" selects the
			// indexed property Rows; any other text names a method called with the key.
			var methodName = parameter as string;
			if(methodName == null || methodName.EndsWith( "[]" ))
			{
				methodName = methodName == null ? "Item" : methodName.Substring( 0, methodName.Length - 2 );
				// The indexer is matched by the key's runtime type, so a key whose runtime type
				// differs from the declared index type is not matched.
				return targetObjectType.GetProperty( methodName, null, new[] { keyType } ).GetGetMethod().Invoke( target, new[] { key } );
			}

			// GetMethod by name alone needs exactly one public method of that name on the target's
			// type.
			return targetObjectType.GetMethod( methodName ).Invoke( target, new[] { key } );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
