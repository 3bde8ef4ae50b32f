/*
 * Turns an enum value into display text looked up by resource key, with Convert and MultiConvert
 * both reaching GetValueText or GetFlagValueText. Keys come from a ResourceKeyAttribute on the
 * member or from the type and member names. The lookup goes through the overridable GetString, so
 * subclasses can change where text comes from. Flags values not declared as one member are split
 * into their single-bit members and joined with ", ".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	/// <summary>
	/// 枚举值转化值文本，如有ResourceKeyAttribute属性则优先使用
	/// </summary>
	[ValueConversion( typeof( object ), typeof( string ) )]
	public class EnumTextConverter : ValueConverter<EnumTextConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Null maps to null text instead of UnsetValue, so an empty binding shows nothing.
			if(value == null)
			{
				return null;
			}

			var type = value.GetType();
			var nullableUnderlyingType = Nullable.GetUnderlyingType( type );
			var realType = nullableUnderlyingType ?? type;

			if(!realType.IsEnum)
			{
				return DependencyProperty.UnsetValue;
			}

			return IsFlagEnum( realType )
				? GetFlagValueText( value, parameter, null )
				: GetValueText( value, parameter, null );
		}

		public override object MultiConvert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			if(values.Length < 1)
			{
				return null;
			}
			// values[0] is the enum; an optional string in values[1] becomes a suffix appended to
			// every key tried, such as "Color.Red" plus "Tooltip".
			var value = values[0];
			if(value == null)
			{
				return null;
			}
			var suffix = values.Length > 1 ? values[1] as string : null;
			var type = value.GetType();
			var nullableUnderlyingType = Nullable.GetUnderlyingType( type );
			var realType = nullableUnderlyingType ?? type;

			if(!realType.IsEnum)
			{
				return DependencyProperty.UnsetValue;
			}

			return IsFlagEnum( realType )
				? GetFlagValueText( value, parameter, suffix ) : GetValueText( value, parameter, suffix );
		}

		/// <summary>
		/// 根据key从resMan里取资源字符串，取不到则返回null。
		/// </summary>
		protected virtual string GetString( string key, object parameter )
		{
			try
			{
				// The parameter must be a ResourceManager; a null or other parameter, or a failed
				// lookup, is caught and yields null, so GetValueText moves on to its next key.
				return ((ResourceManager)parameter).GetString( key );
			}
			catch
			{
				return null;
			}
		}

		private static bool IsFlagEnum( Type type )
		{
			return type.GetCustomAttributes( typeof( FlagsAttribute ), true ).Length != 0;
		}

		private string GetValueText( object value, object resMan, string suffix )
		{
			var type = value.GetType();
			// The member field is found by the value's name, so only a value declared as a single
			// member has a field to read.
			var customAttributes = type.GetField( value.ToString() ).GetCustomAttributes( typeof( ResourceKeyAttribute ), false );
			string resKey = null;

			if(customAttributes.Length != 0)
			{
				resKey = ((ResourceKeyAttribute)customAttributes[0]).Key;
			}
			if(!string.IsNullOrWhiteSpace( resKey ))
			{
				// With an attribute key, the suffixed key is tried and the bare attribute key is
				// the last resort.
				return GetString( resKey + suffix, resMan ) ?? resKey;
			}

			var typeFullNameKey = string.Format( "{0}.{1}", type.FullName, value );
			var typeNameKey = string.Format( "{0}.{1}", type.Name, value );
			// For MyApp.Color.Red with no attribute and no suffix, this tries "MyApp.Color.Red",
			// then "Color.Red", and returns "Color.Red" if neither resolves.
			return GetString( typeFullNameKey + suffix, resMan ) ?? GetString( typeNameKey + suffix, resMan ) ?? typeNameKey;
		}

		private static bool IsSingleBitValue( ulong value )
		{
			// Clearing the lowest set bit leaves zero only for powers of two; 4 passes, while 6
			// (binary 110) and 0 do not.
			return value != 0
				&& (value == 1
				|| (value & (value - 1)) == 0);
		}

		private string GetFlagValueText( object value, object resMan, string suffix )
		{
			// A declared value, including a named combination such as All, is looked up directly
			// as one member.
			if(Enum.IsDefined( value.GetType(), value ))
			{
				return GetValueText( value, resMan, suffix );
			}
			// For an undeclared 5 with A=1, B=2, C=4, the members 1 and 4 are set in 5, giving "A,
			// C"; if no single-bit member matches, the result is null.
			var lValue = System.Convert.ToUInt32( value );
			return ( from flagValue in Enum.GetValues( value.GetType() ).Cast<object>()
				select new
					{
						flagValue,
						lFlagValue = System.Convert.ToUInt32( flagValue )
					}
				into c
				where IsSingleBitValue( c.lFlagValue )
				where (c.lFlagValue & lValue) == c.lFlagValue
				select GetValueText( c.flagValue, resMan, suffix ) ).Aggregate( (string)null,
				( current, valueText )
				=> current == null ? valueText : string.Format( "{0}, {1}", current, valueText ) );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
