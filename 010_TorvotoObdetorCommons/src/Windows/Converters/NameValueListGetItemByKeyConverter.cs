/*
 * Gets or creates the entry for a key in a generic name-value list by reflection, taking the list
 * from values[0] and the key from values[1]. The list's first generic base type supplies the key
 * and content types. An existing key returns its item; otherwise a new NameValuePair with the
 * content type's default value is added and returned, so converting can change the list.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class NameValueListGetItemByKeyConverter : ValueConverter<NameValueListGetItemByKeyConverter>
	{
		static Type GetGenericType( Type type )
		{
			var baseType = type;
			// Walks up from the runtime type to the first generic type, so a non-generic subclass
			// of the generic list still yields its type arguments.
			while(baseType != null && !baseType.IsGenericType)
			{
				baseType = baseType.BaseType;
			}
			return baseType;
		}

		public override object MultiConvert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			var value = values[0];
			var key = values[1];
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var valueType = value.GetType();
			var genericType = GetGenericType( valueType );
			if(genericType == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var arguments = genericType.GetGenericArguments();
			// Argument order is assumed to be key first, content second, matching the
			// NameValuePair construction below.
			var keyType = arguments[0];
			var contentType = arguments[1];
			var containsKeyMethod = valueType.GetMethod( "ContainsKey" );
			var getItemByKeyMethod = valueType.GetMethod( "GetItemByKey" );
			var nameValueType = genericType.GetNestedType( "NameValuePair" ).MakeGenericType( keyType, contentType );
			var addMethod = valueType.GetMethod( "Add" );
			var isReadOnlyProperty = valueType.GetProperty( "IsReadOnly" );

			// ContainsKey is invoked with the raw key, so it must be assignable to the list's key
			// type.
			if((bool)containsKeyMethod.Invoke( value, new[] { key } ))
			{
				return getItemByKeyMethod.Invoke( value, new[] { key } );
			}

			var item = Activator.CreateInstance( nameValueType, key, contentType.DefaultValue() );

			// The flag is lowered only around Add and then set to true, so the list ends read-only
			// whatever its prior state.
			isReadOnlyProperty.SetValue( value, false, null );
			addMethod.Invoke( value, new[] { item } );
			isReadOnlyProperty.SetValue( value, true, null );

			// This converter has no ProvideValue override, so XAML markup use gets a new instance
			// from the base class.
			return item;
		}
	}
}
