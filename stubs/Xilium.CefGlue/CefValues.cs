// Stand-in for Xilium.CefGlue's value types (list, dictionary, binary) and V8 values and contexts: plain in-memory values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xilium.CefGlue
{
    public enum CefValueType { Invalid = 0, Null, Bool, Int, Double, String, Binary, Dictionary, List }

    public sealed class CefBinaryValue
    {
        private readonly byte[] data;

        private CefBinaryValue(byte[] data)
        {
            this.data = (byte[])data.Clone();
        }

        public static CefBinaryValue Create(byte[] data) => new CefBinaryValue(data);

        public byte[] ToArray() => (byte[])data.Clone();
    }

    public sealed class CefListValue
    {
        private readonly List<Tuple<CefValueType, object>> items = new List<Tuple<CefValueType, object>>();

        public static CefListValue Create() => new CefListValue();

        public int Count => items.Count;

        public bool SetSize(int size)
        {
            while (items.Count < size)
                items.Add(Tuple.Create(CefValueType.Null, (object)null));
            if (items.Count > size)
                items.RemoveRange(size, items.Count - size);
            return true;
        }

        private bool Set(int index, CefValueType type, object value)
        {
            if (index < 0)
                return false;
            if (index >= items.Count)
                SetSize(index + 1);
            items[index] = Tuple.Create(type, value);
            return true;
        }

        private T Get<T>(int index, CefValueType type) =>
            index >= 0 && index < items.Count && items[index].Item1 == type ? (T)items[index].Item2 : default(T);

        public CefValueType GetValueType(int index) => index >= 0 && index < items.Count ? items[index].Item1 : CefValueType.Invalid;

        public bool SetNull(int index) => Set(index, CefValueType.Null, null);
        public bool SetBool(int index, bool value) => Set(index, CefValueType.Bool, value);
        public bool SetInt(int index, int value) => Set(index, CefValueType.Int, value);
        public bool SetDouble(int index, double value) => Set(index, CefValueType.Double, value);
        public bool SetString(int index, string value) => Set(index, CefValueType.String, value);
        public bool SetList(int index, CefListValue value) => Set(index, CefValueType.List, value);

        public bool GetBool(int index) => Get<bool>(index, CefValueType.Bool);
        public int GetInt(int index) => Get<int>(index, CefValueType.Int);
        public double GetDouble(int index) => Get<double>(index, CefValueType.Double);
        public string GetString(int index) => Get<string>(index, CefValueType.String);
        public CefBinaryValue GetBinary(int index) => Get<CefBinaryValue>(index, CefValueType.Binary);
        public CefListValue GetList(int index) => Get<CefListValue>(index, CefValueType.List);
        public CefDictionaryValue GetDictionary(int index) => Get<CefDictionaryValue>(index, CefValueType.Dictionary);
    }

    public sealed class CefDictionaryValue
    {
        private readonly Dictionary<string, Tuple<CefValueType, object>> items = new Dictionary<string, Tuple<CefValueType, object>>();

        public static CefDictionaryValue Create() => new CefDictionaryValue();

        public string[] GetKeys() => items.Keys.ToArray();

        public CefValueType GetValueType(string key) => items.TryGetValue(key, out var item) ? item.Item1 : CefValueType.Invalid;

        private T Get<T>(string key, CefValueType type) => items.TryGetValue(key, out var item) && item.Item1 == type ? (T)item.Item2 : default(T);

        private bool Set(string key, CefValueType type, object value)
        {
            items[key] = Tuple.Create(type, value);
            return true;
        }

        public bool SetNull(string key) => Set(key, CefValueType.Null, null);
        public bool SetBool(string key, bool value) => Set(key, CefValueType.Bool, value);
        public bool SetInt(string key, int value) => Set(key, CefValueType.Int, value);
        public bool SetDouble(string key, double value) => Set(key, CefValueType.Double, value);
        public bool SetString(string key, string value) => Set(key, CefValueType.String, value);
        public bool SetList(string key, CefListValue value) => Set(key, CefValueType.List, value);

        public bool GetBool(string key) => Get<bool>(key, CefValueType.Bool);
        public int GetInt(string key) => Get<int>(key, CefValueType.Int);
        public double GetDouble(string key) => Get<double>(key, CefValueType.Double);
        public string GetString(string key) => Get<string>(key, CefValueType.String);
        public CefBinaryValue GetBinary(string key) => Get<CefBinaryValue>(key, CefValueType.Binary);
        public CefListValue GetList(string key) => Get<CefListValue>(key, CefValueType.List);
        public CefDictionaryValue GetDictionary(string key) => Get<CefDictionaryValue>(key, CefValueType.Dictionary);
    }

    /// <summary>A V8 value: undefined, null, bool, int, uint, double, string, array or function.</summary>
    public sealed class CefV8Value
    {
        private enum Kind { Undefined, Null, Bool, Int, UInt, Double, String, Array, Function }

        private readonly Kind kind;
        private readonly object value;
        private readonly List<CefV8Value> array;
        private readonly Func<CefV8Value, CefV8Value[], CefV8Value> function;

        private CefV8Value(Kind kind, object value = null, List<CefV8Value> array = null, Func<CefV8Value, CefV8Value[], CefV8Value> function = null)
        {
            this.kind = kind;
            this.value = value;
            this.array = array;
            this.function = function;
        }

        public static CefV8Value CreateUndefined() => new CefV8Value(Kind.Undefined);
        public static CefV8Value CreateNull() => new CefV8Value(Kind.Null);
        public static CefV8Value CreateBool(bool value) => new CefV8Value(Kind.Bool, value);
        public static CefV8Value CreateInt(int value) => new CefV8Value(Kind.Int, value);
        public static CefV8Value CreateUInt(uint value) => new CefV8Value(Kind.UInt, value);
        public static CefV8Value CreateDouble(double value) => new CefV8Value(Kind.Double, value);
        public static CefV8Value CreateString(string value) => new CefV8Value(Kind.String, value);
        public static CefV8Value CreateArray(int length) =>
            new CefV8Value(Kind.Array, array: Enumerable.Range(0, Math.Max(length, 0)).Select(_ => CreateUndefined()).ToList());
        public static CefV8Value CreateFunction(string name, Func<CefV8Value, CefV8Value[], CefV8Value> body) =>
            new CefV8Value(Kind.Function, name, function: body);

        public bool IsValid => true;
        public bool IsUndefined => kind == Kind.Undefined;
        public bool IsNull => kind == Kind.Null;
        public bool IsBool => kind == Kind.Bool;
        public bool IsInt => kind == Kind.Int || (kind == Kind.UInt && (uint)value <= int.MaxValue);
        public bool IsDouble => kind == Kind.Double || kind == Kind.Int || kind == Kind.UInt;
        public bool IsString => kind == Kind.String;
        public bool IsArray => kind == Kind.Array;

        public bool GetBoolValue() => kind == Kind.Bool && (bool)value;
        public int GetIntValue() => kind == Kind.Int ? (int)value : kind == Kind.UInt ? (int)(uint)value : kind == Kind.Double ? (int)(double)value : 0;
        public double GetDoubleValue() => kind == Kind.Double ? (double)value : GetIntValue();
        public string GetStringValue() => kind == Kind.String ? (string)value : null;

        public int GetArrayLength() => array?.Count ?? 0;
        public CefV8Value GetValue(int index) => array != null && index >= 0 && index < array.Count ? array[index] : CreateUndefined();

        public bool SetValue(int index, CefV8Value value)
        {
            if (array == null || index < 0)
                return false;
            while (array.Count <= index)
                array.Add(CreateUndefined());
            array[index] = value;
            return true;
        }

        public CefV8Value ExecuteFunction(CefV8Value obj, CefV8Value[] arguments) => function?.Invoke(obj, arguments);
    }

    /// <summary>A V8 context of a frame of a browser; the current one is that entered last on this thread.</summary>
    public sealed class CefV8Context : IDisposable
    {
        [ThreadStatic] private static Stack<CefV8Context> entered;

        private readonly CefBrowser browser;

        public CefV8Context(CefBrowser browser)
        {
            this.browser = browser;
        }

        public bool IsDisposed { get; private set; }

        public static CefV8Context GetCurrentContext() => entered != null && entered.Count > 0 ? entered.Peek() : null;

        public CefBrowser GetBrowser() => browser;

        public bool Enter()
        {
            (entered ?? (entered = new Stack<CefV8Context>())).Push(this);
            return true;
        }

        public bool Exit() => entered != null && entered.Count > 0 && entered.Pop() == this;

        public bool IsSame(CefV8Context that) => ReferenceEquals(this, that);

        public void Dispose() => IsDisposed = true;
    }
}
