/*
 * Converts values between plain CLR objects, CEF list and dictionary values, and V8 values, so
 * data can pass between page script and process messages. SetList has three overloads. One fills a
 * CefListValue from an object[]. One fills it from a V8 array, which is used when script sends a
 * message. One fills a V8 array from a list, which is used when message arguments are handed to a
 * script callback. The GetValue overloads turn CEF lists and dictionaries back into object[] and
 * Dictionary<string, object>. Nested lists and arrays are handled by recursion. Unsupported types
 * throw NotSupportedException on most paths, but conversion to V8 falls back to a V8 null.
 */
namespace Torvoto.Cef
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using Xilium.CefGlue;

    public class CefUtilities
    {
        /// <summary>
        /// Maps the three states of a nullable bool onto CEF's tri-state setting: null gives
        /// Default, false gives Disabled and true gives Enabled.
        /// </summary>
        public static CefState MakeCefState(bool? value)
        {
            if (!value.HasValue)
                return CefState.Default;

            return value.Value == false ? CefState.Disabled : CefState.Enabled;
        }

        #region object[] への変換

        /// <summary>
        /// Writes each element at the same index it has in src. It never calls SetSize, so growing
        /// the target is left to the CefListValue setters. The checks run in the order int, double,
        /// string, bool, array. Because value types match only their own exact type here, a long or
        /// a float reaches the throw at the end. Earlier indexes stay written when that happens.
        /// </summary>
        public static void SetList(object[] src, CefListValue target)
        {
            for (int i = 0; i < src.Length; i++)
            {
                var value = src[i];
                if (value == null)
                {
                    target.SetNull(i);
                    continue;
                }

                var type = value.GetType();
                if (typeof(int).IsAssignableFrom(type))
                {
                    target.SetInt(i, (int)value);
                    continue;
                }

                if (typeof(double).IsAssignableFrom(type))
                {
                    target.SetDouble(i, (double)value);
                    continue;
                }

                if (typeof(string).IsAssignableFrom(type))
                {
                    target.SetString(i, (string)value);
                    continue;
                }

                if (typeof(bool).IsAssignableFrom(type))
                {
                    target.SetBool(i, (bool)value);
                    continue;
                }

                // A nested array is copied into an object[] and converted recursively into a fresh list,
                // so arrays of arrays keep their shape.
                if (type.IsArray)
                {
                    // For example, an int[] {1, 2} is boxed into an object[] by CopyTo and becomes
                    // a child list holding the ints 1 and 2.
                    var list = CefListValue.Create();
                    var nested = (System.Array)value;
                    var items = new object[nested.Length];
                    nested.CopyTo(items, 0);
                    SetList(items, list);
                    target.SetList(i, list);
                    continue;
                }

                // Any other runtime type ends the whole conversion, for example long, float,
                // decimal or a dictionary.
                throw new System.NotSupportedException();
            }
        }

        #endregion

        #region CefV8Value への変換

        /// <summary>
        /// Converts a V8 array element by element. The target is sized once up front with SetSize,
        /// so its indexes match the V8 array's indexes. An empty array returns before SetSize,
        /// which leaves the target untouched.
        /// </summary>
        public static void SetList(CefV8Value source, CefListValue target)
        {
            var count = source.GetArrayLength();
            if (count == 0)
                return;

            target.SetSize(count);
            for (var i = 0; i < count; i++)
            {
                SetListValueFromV8Value(target, i, source.GetValue(i));
            }
        }

        /// <summary>
        /// The order of the checks decides the stored type. Arrays recurse into a fresh child list.
        /// IsInt is tested before IsDouble, so a value that passes both is stored as an int. Both
        /// null and undefined become a list null.
        /// </summary>
        private static void SetListValueFromV8Value(CefListValue list, int index, CefV8Value value)
        {
            // An element that is no longer valid is logged with the current stack trace and
            // skipped. Its slot stays as SetSize left it, and the rest of the array is still
            // converted.
            if (!value.IsValid)
            {
                Trace.TraceWarning("value is not valid now. {0}", new StackTrace());
                return;
            }

            if (value.IsArray)
            {
                var listValue = CefListValue.Create();
                SetList(value, listValue);
                list.SetList(index, listValue);
                return;
            }

            if (value.IsString)
            {
                list.SetString(index, value.GetStringValue());
                return;
            }

            if (value.IsBool)
            {
                list.SetBool(index, value.GetBoolValue());
                return;
            }

            if (value.IsInt)
            {
                list.SetInt(index, value.GetIntValue());
                return;
            }

            if (value.IsDouble)
            {
                list.SetDouble(index, value.GetDoubleValue());
                return;
            }

            if (value.IsNull || value.IsUndefined)
            {
                list.SetNull(index);
                return;
            }

            // Plain objects, functions and other V8 kinds are rejected, and this aborts the
            // conversion of the whole message.
            throw new System.NotSupportedException("current type of value not supported");
        }

        /// <summary>
        /// Fills ret from startAt to its end, reading the source from index 0. The number of
        /// entries read comes from ret.Count, so the caller must size ret as source.Count +
        /// startAt. For example, with startAt 1 and ret.Count 4, ret[1..3] receive source[0..2] and
        /// ret[0] is left alone.
        /// </summary>
        public static void SetV8ValueArray(CefListValue source, IList<CefV8Value> ret, int startAt)
        {
            for (var i = startAt; i < ret.Count; i++)
            {
                ret[i] = MakeV8Value(source, i - startAt);
            }
        }

        /// <summary>
        /// The target must already be a V8 array. Each list entry is written at the same index
        /// through MakeV8Value, so nested lists turn into nested V8 arrays.
        /// </summary>
        public static void SetList(CefListValue source, CefV8Value target)
        {
            var count = source.Count;
            if (count == 0)
                return;
            for (var i = 0; i < count; i++)
            {
                var v = MakeV8Value(source, i);
                target.SetValue(i, v);
            }
        }

        private static void SetV8Array(CefV8Value target, int index, CefListValue source)
        {
            var v = MakeV8Value(source, index);
            target.SetValue(index, v ?? CefV8Value.CreateNull());
        }

        /// <summary>
        /// Chooses the V8 value by the entry's CEF type. A list becomes an array created with the
        /// child's Count and is then filled recursively. A binary blob becomes an array of unsigned
        /// ints, one per byte, so the bytes 0x01 and 0xFF give [1, 255].
        /// </summary>
        private static CefV8Value MakeV8Value(CefListValue value, int index)
        {
            CefV8Value ret = null;
            switch (value.GetValueType(index))
            {
                case CefValueType.List:
                    var v = value.GetList(index);
                    ret = CefV8Value.CreateArray(v.Count);
                    SetList(v, ret);
                    break;
                case CefValueType.Bool:
                    ret = CefV8Value.CreateBool(value.GetBool(index));
                    break;
                case CefValueType.Double:
                    ret = CefV8Value.CreateDouble(value.GetDouble(index));
                    break;
                case CefValueType.Int:
                    ret = CefV8Value.CreateInt(value.GetInt(index));
                    break;
                case CefValueType.String:
                    ret = CefV8Value.CreateString(value.GetString(index));
                    break;
                case CefValueType.Binary:
                    var bin = value.GetBinary(index).ToArray();
                    var array = CefV8Value.CreateArray(bin.Length);
                    for (int i = 0; i < bin.Length; i++)
                    {
                        var item = bin[i];
                        array.SetValue(i, CefV8Value.CreateUInt(item));
                    }
                    ret = array;
                    break;
            }

            // Null, Invalid, Dictionary and any other unlisted type leave ret unset, so they all
            // come out as a V8 null instead of throwing.
            return ret ?? CefV8Value.CreateNull();
        }

        #endregion

        #region GetValue オーバーロード

        /// <summary>
        /// CefListValue の値取得を簡素化
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object[] GetValue(CefListValue value)
        {
            // A null list gives an empty array, so callers can index the result without a null
            // check.
            if (value == null)
                return new object[0];

            var count = value.Count;
            // The result has one slot per list entry, in the same order. Binary entries become
            // byte[], dictionaries become Dictionary<string, object>, and nested lists become
            // object[], each built by recursion.
            var ret = new object[count];

            for (var i = 0; i < count; i++)
            {
                switch (value.GetValueType(i))
                {
                    case CefValueType.Binary:
                        ret[i] = value.GetBinary(i).ToArray();
                        break;
                    case CefValueType.Bool:
                        ret[i] = value.GetBool(i);
                        break;
                    case CefValueType.Dictionary:
                        ret[i] = GetValue(value.GetDictionary(i));
                        break;
                    case CefValueType.Double:
                        ret[i] = value.GetDouble(i);
                        break;
                    case CefValueType.Int:
                        ret[i] = value.GetInt(i);
                        break;
                    case CefValueType.List:
                        ret[i] = GetValue(value.GetList(i));
                        break;
                    case CefValueType.Invalid:
                    case CefValueType.Null:
                        ret[i] = null;
                        break;
                    case CefValueType.String:
                        ret[i] = value.GetString(i);
                        break;
                    default:
                        // Any value type not listed above stops the conversion with
                        // NotSupportedException.
                        throw new System.NotSupportedException();
                }
            }

            return ret;
        }

        /// <summary>
        /// CefDictionaryValue の値取得を簡素化
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetValue(CefDictionaryValue value)
        {
            // Keys are added in the order GetKeys returns them. Unlike the list overloads, there
            // is no default branch, so an unlisted value type is stored as a null entry instead of
            // throwing.
            var ret = new Dictionary<string, object>();
            foreach (var k in value.GetKeys())
            {
                object v = null;
                switch (value.GetValueType(k))
                {
                    case CefValueType.Binary:
                        v = value.GetBinary(k).ToArray();
                        break;
                    case CefValueType.Bool:
                        v = value.GetBool(k);
                        break;
                    case CefValueType.Dictionary:
                        v = GetValue(value.GetDictionary(k));
                        break;
                    case CefValueType.Double:
                        v = value.GetDouble(k);
                        break;
                    case CefValueType.Int:
                        v = value.GetInt(k);
                        break;
                    case CefValueType.Invalid:
                    case CefValueType.Null:
                        v = null;
                        break;
                    case CefValueType.List:
                        v = GetValue(value.GetList(k));
                        break;
                    case CefValueType.String:
                        v = value.GetString(k);
                        break;
                }

                ret.Add(k, v);
            }
            return ret;
        }

        /// <summary>
        /// Reads a single entry using the same type mapping as the whole-list overload, and throws
        /// for any unlisted type.
        /// </summary>
        public static object GetValue(CefListValue value, int index)
        {
            object ret = null;
            switch (value.GetValueType(index))
            {
                case CefValueType.Binary:
                    ret = value.GetBinary(index).ToArray();
                    break;
                case CefValueType.Bool:
                    ret = value.GetBool(index);
                    break;
                case CefValueType.Dictionary:
                    ret = GetValue(value.GetDictionary(index));
                    break;
                case CefValueType.Double:
                    ret = value.GetDouble(index);
                    break;
                case CefValueType.Int:
                    ret = value.GetInt(index);
                    break;
                case CefValueType.Invalid:
                case CefValueType.Null:
                    ret = null;
                    break;
                case CefValueType.List:
                    ret = GetValue(value.GetList(index));
                    break;
                case CefValueType.String:
                    ret = value.GetString(index);
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            return ret;
        }

        #endregion
    }
}
