/*
 * Reflection and conversion helpers that read an object's properties into dictionaries, copy
 * property values back from such a dictionary, follow dotted property paths, and read attributes
 * or resource text for enum values. Enum text comes from GetEnumTextFromResource. It checks
 * IsFlagEnum, then either looks up one resource key, or splits a combined flag value into single
 * bits with IsSingleBitValue and looks up each bit. The conversion methods catch every exception.
 * On failure they return a fallback value, default(T) or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Torvoto.Obdetor.Commons
{
	/// <summary>
	/// Type利用クラス
	/// </summary>
	public static class TypeUtilities
	{
		/// <summary>
		/// indicates "AnonymousTypeToDictionary"
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static Dictionary<string, object> AnonymousTypeToDictionary(object data)
		{
			// Keys are property names and values are read from the public readable instance
			// properties. Unlike GetPropertyValueSnapshot, this does not filter out indexers. A
			// null data throws before any property is read.
			return data.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(property => property.CanRead).ToDictionary(property => property.Name, property => property.GetValue(data, null));
		}

		/// <summary>
		/// indicates "ObjectToDictionary"
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static Dictionary<string, object> ObjectToDictionary(object data)
		{
			// This runs the same query as AnonymousTypeToDictionary; the order of the binding
			// flags does not change the result.
			return data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.CanRead).ToDictionary(property => property.Name, property => property.GetValue(data, null));
		}

		/// <summary>
		/// indicates "GetAllTypesImplementsInterfaceFromCurrentAppDomain"
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Type[] GetAllTypesImplementsInterfaceFromCurrentAppDomain(Type type)
		{
			// A type matches when any interface it implements is assignable to `type`. An
			// interface that derives from `type` matches too, because GetInterfaces returns its
			// base interfaces. GetTypes exceptions are not caught here.
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(ass => ass.GetTypes(), (ass, s) => new {ass, s}).Where(c => c.s.GetInterfaces().Any(x => type.IsAssignableFrom(x))).Select(c => c.s).ToArray();
		}

		/// <summary>
		/// indicates "GetDefaultValue"
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static object GetDefaultValue(object value)
		{
			try
			{
				// For an enum, ToString gives the member name (Color.Red gives "Red"), so
				// GetMember finds that field. A combined flag string such as "A, B" or an
				// undefined number such as "5" matches no member and returns null.
				var members = value.GetType().GetMember(value.ToString());
				if (members.Length == 0)
				{
					return null;
				}

				// Only the first matching member is used, and attributes are not looked up through
				// inheritance.
				var descAttrs = (DefaultValueAttribute[]) members[0].GetCustomAttributes(typeof (DefaultValueAttribute), false);

				if (descAttrs.Length == 0)
				{
					return null;
				}
				return descAttrs[0].Value;
			}
			catch
			{
				// Any exception, including one from a null value, returns null.
				return null;
			}
		}

		/// <summary>
		/// indicates "GetDescription"
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetDescription(object value)
		{
			try
			{
				// This uses the same member lookup as GetDefaultValue but reads
				// DescriptionAttribute instead.
				var members = value.GetType().GetMember(value.ToString());
				if (members.Length == 0)
				{
					return null;
				}

				var descAttrs = (DescriptionAttribute[]) members[0].GetCustomAttributes(typeof (DescriptionAttribute), false);

				if (descAttrs.Length == 0)
				{
					return null;
				}
				return descAttrs[0].Description;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// 指定したパスのプロパティ情報を返します。
		/// </summary>
		/// <param name="src">プロパティ情報を検索する起点オブジェクト</param>
		/// <param name="path">プロパティへのパス</param>
		/// <returns></returns>
		public static object GetPropertyValue(object src, string path)
		{
			// For "Owner.Address.City", the code reads Owner from src, then Address from that
			// result, then City. Empty segments are dropped, so "A..B" behaves like "A.B", and an
			// empty path returns src unchanged.
			foreach (string propertyName in path.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries))
			{
				// A null value met partway through the path returns null. A null final value is
				// simply returned.
				if (src == null)
				{
					return null;
				}
				// A missing property name also returns null.
				var pi = src.GetType().GetProperty(propertyName);
				if (pi == null) return null;
				src = pi.GetValue(src, null);
			}
			return src;
		}

		/// <summary>
		/// オブジェクトの任意の読み取り可能なインスタンスプロパティから現在の状態を取得します。
		/// </summary>
		/// <param name="src">スナップショットを取得するオブジェクト</param>
		/// <returns>キーをプロパティ名とし、その値を持つ連想配列</returns>
		public static Dictionary<string, object> GetPropertyValueSnapshot(object src)
		{
			// Non-public properties are included. Indexers are excluded because GetValue needs
			// index arguments for them.
			return src.GetType()
				.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(pi => pi.CanRead && pi.GetIndexParameters().Length == 0)
				.Select(pi => new { Key = pi.Name, Value = pi.GetValue(src, null) })
				.ToDictionary(k => k.Key, k => k.Value);
		}

		/// <summary>
		/// オブジェクトの任意の書き込み可能なインスタンスプロパティに状態を復元します。
		/// </summary>
		/// <param name="src">スナップショットから復元するオブジェクト</param>
		/// <param name="fieldValues">キーをフィールド名とし、その保存値を持つ連想配列</param>
		public static void RestorePropertyValueSnapshot(object src, Dictionary<string, object> fieldValues)
		{
			// Only writable, non-indexed properties are set. Dictionary keys with no matching
			// property are ignored, and properties with no key keep their current value. Read-only
			// properties captured by GetPropertyValueSnapshot are therefore never restored.
			foreach (PropertyInfo pi in src.GetType()
				.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(pi => pi.CanWrite && pi.GetIndexParameters().Length == 0))
			{
				object value;
				if (fieldValues.TryGetValue(pi.Name, out value))
				{
					pi.SetValue(src, value, null);
				}
			}
		}

		/// <summary>
		/// 指定した型に安全に変換します。
		/// </summary>
		/// <typeparam name="T">変換したい型</typeparam>
		/// <param name="obj">変換したいオブジェクト</param>
		/// <returns></returns>
		public static T SafelyConvert<T>(object obj)
		{
			// The fallback is default(T), so a failed conversion to int returns 0.
			return SafelyConvert(obj, default(T));
		}

		/// <summary>
		/// 指定した型に安全に変換します。
		/// </summary>
		/// <typeparam name="T">変換したい型</typeparam>
		/// <param name="obj">変換したいオブジェクト</param>
		/// <param name="fallbackValue">"変換したオブジェクトがnullの時に代わりに返す値"</param>
		/// <returns></returns>
		public static T SafelyConvert<T>(object obj, T fallbackValue)
		{
			// The result is either converted to typeof(T) or is the T fallback, so the cast back
			// to T matches.
			return (T) SafelyConvert(obj, typeof (T), fallbackValue);
		}

		/// <summary>
		/// 指定した型に安全に変換します。
		/// </summary>
		/// <param name="obj">変換したいオブジェクト</param>
		/// <param name="type">変換したい型</param>
		/// <param name="fallbackValue">"変換したオブジェクトがnullの時に代わりに返す値"</param>
		/// <returns></returns>
		public static object SafelyConvert(object obj, Type type, object fallbackValue)
		{
			// A null input returns the fallback without attempting any conversion.
			if (obj == null)
			{
				return fallbackValue;
			}

			try
			{
				if (type.IsEnum)
				{
					// Enum.Parse accepts a member name or a numeric string, for example "Red" or
					// "2".
					return Enum.Parse(type, obj.ToString());
				}

				if (obj is string && type == typeof (DateTime))
				{
					// Strings are parsed with DateTime.Parse under the current culture before the
					// type change.
					return Convert.ChangeType(DateTime.Parse((string) obj), type);
				}

				if (type == typeof (string))
				{
					// Any object becomes a string through its own ToString.
					return Convert.ChangeType(obj.ToString(), type);
				}

				var val = Convert.ChangeType(obj, type);
				if (val == null && type == typeof (string))
				{
					return Convert.ChangeType(string.Empty, type);
				}
				return val;
			}
			catch
			{
				// Any failure returns the fallback; for example, "abc" converted to int returns
				// fallbackValue.
				return fallbackValue;
			}
		}

		/// <summary>
		/// インジケートフラグ列挙であるかどうか
		/// </summary>
		/// <param name="type">タイプ</param>
		/// <returns></returns>
		public static bool IsFlagEnum(Type type)
		{
			// Inherited attributes are included in the check.
			return type.GetCustomAttributes(typeof (FlagsAttribute), true).Length > 0;
		}

		/// <summary>
		/// 通常列挙値からリソース取得
		/// </summary>
		/// <param name="resMan">リソースマネージャー</param>
		/// <param name="culture">カルチャ</param>
		/// <param name="value">値</param>
		/// <returns></returns>
		public static string GetNonFlagEnumTextFromResource(ResourceManager resMan, CultureInfo culture, object value)
		{
			Type t = value.GetType();
			// For MyNs.Color.Red, the code tries "MyNs.Color.Red" first, then "Color.Red". If
			// neither key exists, it returns the text "Color.Red" itself.
			string fullEnumTextLookup = string.Format("{0}.{1}", t.FullName, value.ToString());
			string enumTextLookup = string.Format("{0}.{1}", t.Name, value.ToString());
			return resMan.GetString(fullEnumTextLookup, culture) ?? (resMan.GetString(enumTextLookup, culture) ?? enumTextLookup);
		}

		/// <summary>
		/// 二進単位の値であるか
		/// </summary>
		/// <param name="value">値</param>
		/// <returns></returns>
		public static bool IsSingleBitValue(ulong value)
		{
			//not zero and no set bits at position > 0 (eg a pow of 2)
			if (value == 0)
			{
				return false;
			}
			if (value == 1)
			{
				return true;
			}
			// Subtracting one clears the lowest set bit. For 8, 8 & 7 is 0, so it returns true.
			// For 6, 6 & 5 is 4, so it returns false.
			return (value & (value - 1)) == 0;
		}

		/// <summary>
		/// インジケートフラグ列挙からリソース取得
		/// </summary>
		/// <param name="resMan">リソースマネージャー</param>
		/// <param name="culture">カルチャ</param>
		/// <param name="value">値</param>
		/// <returns></returns>
		private static string GetFlagEnumTextFromResource(ResourceManager resMan, CultureInfo culture, object value)
		{
			// if the value is not a flag
			if (Enum.IsDefined(value.GetType(), value))
				return GetNonFlagEnumTextFromResource(resMan, culture, value);

			// else get each single-bit value set
			ulong lValue = Convert.ToUInt32(value);

			// For Read=1, Write=2, Exec=4, the value 5 is not a defined member. The code keeps the
			// single-bit members whose bits are all set in 5, giving Read and Exec. It joins their
			// texts as "Perm.Read, Perm.Exec" in Enum.GetValues order. If no bit matches, the null
			// seed is returned.
			return (from object flagValue in Enum.GetValues(value.GetType()) select new {flagValue, lFlagValue = Convert.ToUInt32(flagValue)}).Where(c => IsSingleBitValue(c.lFlagValue)).Where(c => ( c.lFlagValue & lValue ) == c.lFlagValue).Select(c => GetNonFlagEnumTextFromResource(resMan, culture, c.flagValue)).Aggregate<string, string>(null, (current, valueText) => current == null ? valueText : string.Format("{0}, {1}", current, valueText));
		}

		/// <summary>
		/// 列挙値からリソース取得
		/// </summary>
		/// <param name="value">値</param>
		/// <param name="resMan">リソースマネージャー</param>
		/// <returns></returns>
		public static string GetEnumTextFromResource(object value, ResourceManager resMan)
		{
			// Both paths look up text in CultureInfo.CurrentUICulture.
			if (!IsFlagEnum(value.GetType()))
			{
				return GetNonFlagEnumTextFromResource(resMan, CultureInfo.CurrentUICulture, value);
			}
			return GetFlagEnumTextFromResource(resMan, CultureInfo.CurrentUICulture, value);
		}

		/// <summary>
		/// 指定した対象をNULLを含められる値型にキャスト
		/// </summary>
		/// <typeparam name="T">値型</typeparam>
		/// <param name="s">対象</param>
		/// <returns></returns>
		public static T? ConvertToNullableUsingTypeConverter<T>(object s) where T : struct
		{
			// The result stays null when s is null or when the conversion throws.
			T? result = null;
			if (s != null)
			{
				try
				{
					var con = TypeDescriptor.GetConverter(typeof (T));
					if (con != null)
					{
						result = (T?) con.ConvertFrom(s);
					}
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// 指定した対象をNULLを含められる値型にキャスト
		/// </summary>
		/// <typeparam name="T">値型</typeparam>
		/// <param name="s">対象</param>
		/// <returns></returns>
		public static T? ConvertToNullableUsingTypeConverter<T>(string s) where T : struct
		{
			// A call whose argument is typed as string binds to this overload rather than the
			// object one. Here a null, empty or whitespace string gives null without any
			// conversion.
			T? result = null;
			if (!string.IsNullOrWhiteSpace(s))
			{
				try
				{
					var con = TypeDescriptor.GetConverter(typeof (T));
					if (con != null)
					{
						result = (T?) con.ConvertFromString(s);
					}
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// 指定した対象をNULLを含められる値型にキャスト（Invarientバージョン）
		/// </summary>
		/// <typeparam name="T">値型</typeparam>
		/// <param name="s">対象</param>
		/// <returns></returns>
		public static T? ConvertToNullableUsingTypeConverterInvarient<T>(string s) where T : struct
		{
			T? result = null;
			if (!string.IsNullOrWhiteSpace(s))
			{
				try
				{
					var con = TypeDescriptor.GetConverter(typeof (T));
					if (con != null)
					{
						// The invariant culture is used, so "1.5" parses as a double the same way
						// on every machine.
						result = (T?) con.ConvertFromInvariantString(s);
					}
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// 指定した対象を値型にキャスト（Invarientバージョン）
		/// </summary>
		/// <typeparam name="T">値型</typeparam>
		/// <param name="s">対象</param>
		/// <returns></returns>
		public static T ConvertUsingTypeConverterInvarient<T>(string s)
		{
			// A blank string or a failed conversion returns default(T), which is null for
			// reference types.
			T result = default(T);
			if (!string.IsNullOrWhiteSpace(s))
			{
				try
				{
					var con = TypeDescriptor.GetConverter(typeof (T));
					if (con != null)
					{
						result = (T) con.ConvertFromInvariantString(s);
					}
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// 指定した対象を値型にキャスト
		/// </summary>
		/// <typeparam name="T">値型</typeparam>
		/// <param name="s">対象</param>
		/// <returns></returns>
		public static T ConvertUsingTypeConverter<T>(string s)
		{
			// This is the same as ConvertUsingTypeConverterInvarient, except that it calls
			// ConvertFromString instead of the invariant parse.
			T result = default(T);
			if (!string.IsNullOrWhiteSpace(s))
			{
				try
				{
					var con = TypeDescriptor.GetConverter(typeof (T));
					if (con != null)
					{
						result = (T) con.ConvertFromString(s);
					}
				}
				catch
				{
				}
			}
			return result;
		}
	}
}
