// Stand-in for DotNetSiemensPLCToolBoxLibrary's TIA DB source parser (TIADBBlockUtility, DBItem): reads the
// declaration part of a data block's source text (.db, "DATA_BLOCK ... STRUCT ... END_STRUCT ... BEGIN ...")
// and gives each variable its absolute address by the standard (not optimized) S7 layout: BOOLs take one
// bit, byte types the next byte, larger types, structs and arrays start on an even byte.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5.Excep;

namespace DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5
{
    /// <summary>One declared variable of a data block.</summary>
    public class DBItem
    {
        /// <summary>Dotted path, e.g. "Motor.Speed".</summary>
        public string FullName { get; set; }

        public string Name { get; set; }

        /// <summary>The declared type as written, e.g. "Int", "Array[0..3] of Real", "Struct".</summary>
        public string DataType { get; set; }

        /// <summary>The absolute access format: DBX (bit), DBB (byte), DBW (word), DBD (double word); "UNKNOWN" for a type none fits.</summary>
        public string DBFormat { get; set; }

        public int ByteAddress { get; set; }

        public int BitAddress { get; set; }

        public int Size { get; set; }

        public bool IsArray { get; set; }

        /// <summary>False for a struct (its members follow it).</summary>
        public bool IsLeaf { get; set; }
    }

    public static class TIADBBlockUtility
    {
        private static readonly Dictionary<string, KeyValuePair<int, string>> Elementary =
            new Dictionary<string, KeyValuePair<int, string>>(StringComparer.OrdinalIgnoreCase)
            {
                { "Byte", Pair(1, "DBB") }, { "Char", Pair(1, "DBB") }, { "SInt", Pair(1, "DBB") }, { "USInt", Pair(1, "DBB") },
                { "Word", Pair(2, "DBW") }, { "Int", Pair(2, "DBW") }, { "UInt", Pair(2, "DBW") }, { "Date", Pair(2, "DBW") },
                { "S5Time", Pair(2, "DBW") }, { "WChar", Pair(2, "DBW") },
                { "DWord", Pair(4, "DBD") }, { "DInt", Pair(4, "DBD") }, { "UDInt", Pair(4, "DBD") }, { "Real", Pair(4, "DBD") },
                { "Time", Pair(4, "DBD") }, { "Time_Of_Day", Pair(4, "DBD") }, { "TOD", Pair(4, "DBD") },
                { "LWord", Pair(8, "UNKNOWN") }, { "LInt", Pair(8, "UNKNOWN") }, { "ULInt", Pair(8, "UNKNOWN") }, { "LReal", Pair(8, "UNKNOWN") },
                { "LTime", Pair(8, "UNKNOWN") }, { "LTime_Of_Day", Pair(8, "UNKNOWN") }, { "LTOD", Pair(8, "UNKNOWN") },
                { "Date_And_Time", Pair(8, "UNKNOWN") }, { "DT", Pair(8, "UNKNOWN") }, { "DTL", Pair(12, "UNKNOWN") },
            };

        private static KeyValuePair<int, string> Pair(int size, string format)
        {
            return new KeyValuePair<int, string>(size, format);
        }

        /// <summary>Parses a data block's source text into its variables, parents before their members.</summary>
        public static List<DBItem> ParseDBContent(string content)
        {
            try
            {
                return new Parser(content).Parse();
            }
            catch (SiemensInvalidDBException) { throw; }
            catch (SiemensInvalidTypeException) { throw; }
            catch (SiemensVariableParseException) { throw; }
            catch (Exception e)
            {
                throw new SiemensUnknownException("The data block could not be parsed: " + e.Message, e);
            }
        }

        private sealed class Parser
        {
            private readonly List<string> _tokens = new List<string>();
            private readonly string _text;
            private int _pos;
            private readonly List<DBItem> _items = new List<DBItem>();
            private readonly Dictionary<string, string> _unknownTypes = new Dictionary<string, string>();
            private readonly List<string> _badVariables = new List<string>();

            public Parser(string content)
            {
                _text = content ?? string.Empty;
            }

            public List<DBItem> Parse()
            {
                var text = StripComments(_text);
                if (!Regex.IsMatch(text, @"^\s*DATA_BLOCK\b", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                    throw new SiemensInvalidDBException("The text is no data block source (DATA_BLOCK missing).");
                var header = Regex.Match(text, @"S7_Optimized_Access\s*:=\s*'(\w+)'", RegexOptions.IgnoreCase);
                if (header.Success && header.Groups[1].Value.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                    throw new SiemensInvalidDBException("The data block uses optimized access and has no absolute addresses.");
                var begin = Regex.Match(text, @"^\s*BEGIN\b", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                var declarations = begin.Success ? text.Substring(0, begin.Index) : text;
                var start = Regex.Match(declarations, @"\bSTRUCT\b", RegexOptions.IgnoreCase);
                if (!start.Success)
                    throw new SiemensInvalidDBException("The data block declares no variables of its own (STRUCT missing).");
                Tokenize(declarations.Substring(start.Index + start.Length));

                var offset = 0;
                ParseMembers(null, ref offset);
                if (_unknownTypes.Count > 0) throw new SiemensInvalidTypeException(_unknownTypes);
                if (_badVariables.Count > 0) throw new SiemensVariableParseException(_badVariables);
                return _items;
            }

            /// <summary>Reads declarations up to END_STRUCT; <paramref name="bitOffset"/> is the running address in bits.</summary>
            private void ParseMembers(string prefix, ref int bitOffset)
            {
                while (_pos < _tokens.Count)
                {
                    var name = Next();
                    if (name.Equals("END_STRUCT", StringComparison.OrdinalIgnoreCase))
                    {
                        Skip(";");
                        return;
                    }
                    if (name == ";") continue;
                    name = name.Trim('"');
                    var fullName = prefix == null ? name : prefix + "." + name;
                    if (Peek() == "{") SkipAttributes();
                    if (Next() != ":")
                    {
                        _badVariables.Add(fullName);
                        SkipDeclaration();
                        continue;
                    }
                    ParseType(fullName, name, ref bitOffset);
                }
            }

            private void ParseType(string fullName, string name, ref int bitOffset)
            {
                var type = Next();
                var item = new DBItem { FullName = fullName, Name = name, DataType = type, IsLeaf = true, DBFormat = "UNKNOWN" };
                if (type.Equals("Struct", StringComparison.OrdinalIgnoreCase))
                {
                    bitOffset = Even(bitOffset);
                    Place(item, bitOffset);
                    item.IsLeaf = false;
                    _items.Add(item);
                    var start = bitOffset;
                    ParseMembers(fullName, ref bitOffset);
                    bitOffset = Even(bitOffset);
                    item.Size = (bitOffset - start) / 8;
                    return;
                }
                if (type.Equals("Array", StringComparison.OrdinalIgnoreCase))
                {
                    var count = ReadArrayCount(fullName);
                    var element = Next();
                    item.DataType = "Array of " + element;
                    item.IsArray = true;
                    bitOffset = Even(bitOffset);
                    Place(item, bitOffset);
                    _items.Add(item);
                    int elementBits;
                    if (element.Equals("Bool", StringComparison.OrdinalIgnoreCase)) elementBits = 1;
                    else if (element.Equals("Struct", StringComparison.OrdinalIgnoreCase))
                    {
                        var structStart = 0;
                        var saved = _items.Count;
                        ParseMembers(fullName + "[]", ref structStart);
                        _items.RemoveRange(saved, _items.Count - saved);
                        elementBits = Even(structStart);
                    }
                    else elementBits = SizeOf(element, fullName) * 8;
                    item.Size = Even(count * elementBits) / 8;
                    bitOffset += item.Size * 8;
                    SkipDeclaration();
                    return;
                }
                if (type.Equals("Bool", StringComparison.OrdinalIgnoreCase))
                {
                    Place(item, bitOffset);
                    item.DBFormat = "DBX";
                    item.Size = 0;
                    bitOffset += 1;
                    _items.Add(item);
                    SkipDeclaration();
                    return;
                }
                var size = SizeOf(type, fullName);
                bitOffset = size == 1 ? Byte(bitOffset) : Even(bitOffset);
                Place(item, bitOffset);
                KeyValuePair<int, string> known;
                if (Elementary.TryGetValue(type, out known)) item.DBFormat = known.Value;
                item.Size = size;
                bitOffset += size * 8;
                _items.Add(item);
                SkipDeclaration();
            }

            /// <summary>Size in bytes of an elementary or string type; reads "[n]" of String/WString.</summary>
            private int SizeOf(string type, string fullName)
            {
                KeyValuePair<int, string> known;
                if (Elementary.TryGetValue(type, out known)) return known.Key;
                if (type.Equals("String", StringComparison.OrdinalIgnoreCase) || type.Equals("WString", StringComparison.OrdinalIgnoreCase))
                {
                    var length = 254;
                    if (Peek() == "[")
                    {
                        Next();
                        length = int.Parse(Next(), CultureInfo.InvariantCulture);
                        Skip("]");
                    }
                    return type.Length == 6 ? length + 2 : length * 2 + 4;
                }
                type = type.Trim('"');
                if (!_unknownTypes.ContainsKey(type)) _unknownTypes[type] = fullName;
                return 0;
            }

            /// <summary>Reads "[lo..hi, lo..hi] of" and gives the element count.</summary>
            private int ReadArrayCount(string fullName)
            {
                Skip("[");
                var count = 1;
                while (true)
                {
                    var range = Next();
                    var match = Regex.Match(range, @"^(-?\d+)\.\.(-?\d+)$");
                    if (!match.Success)
                    {
                        _badVariables.Add(fullName);
                        return 0;
                    }
                    count *= int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) - int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) + 1;
                    var next = Next();
                    if (next == "]") break;
                }
                if (!Next().Equals("of", StringComparison.OrdinalIgnoreCase)) _badVariables.Add(fullName);
                return count;
            }

            private static void Place(DBItem item, int bitOffset)
            {
                item.ByteAddress = bitOffset / 8;
                item.BitAddress = bitOffset % 8;
            }

            private static int Byte(int bits) { return (bits + 7) / 8 * 8; }

            private static int Even(int bits) { return (bits + 15) / 16 * 16; }

            private string Next() { return _pos < _tokens.Count ? _tokens[_pos++] : string.Empty; }

            private string Peek() { return _pos < _tokens.Count ? _tokens[_pos] : string.Empty; }

            private void Skip(string token) { if (Peek() == token) _pos++; }

            /// <summary>Skips an initial value and the closing ";".</summary>
            private void SkipDeclaration()
            {
                while (_pos < _tokens.Count && _tokens[_pos] != ";")
                {
                    if (_tokens[_pos].Equals("END_STRUCT", StringComparison.OrdinalIgnoreCase)) return;
                    _pos++;
                }
                Skip(";");
            }

            private void SkipAttributes()
            {
                while (_pos < _tokens.Count && Next() != "}") { }
            }

            private void Tokenize(string text)
            {
                var i = 0;
                while (i < text.Length)
                {
                    var c = text[i];
                    if (char.IsWhiteSpace(c)) { i++; continue; }
                    if (c == '\'' || c == '"')
                    {
                        var end = text.IndexOf(c, i + 1);
                        if (end < 0) end = text.Length - 1;
                        _tokens.Add(text.Substring(i, end - i + 1));
                        i = end + 1;
                        continue;
                    }
                    if (c == ':' && i + 1 < text.Length && text[i + 1] == '=') { _tokens.Add(":="); i += 2; continue; }
                    if (":;[]{},()".IndexOf(c) >= 0) { _tokens.Add(c.ToString()); i++; continue; }
                    var sb = new StringBuilder();
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && ":;[]{},()'\"".IndexOf(text[i]) < 0)
                        sb.Append(text[i++]);
                    _tokens.Add(sb.ToString());
                }
            }

            private static string StripComments(string text)
            {
                var sb = new StringBuilder(text.Length);
                for (var i = 0; i < text.Length; i++)
                {
                    var c = text[i];
                    if (c == '\'' || c == '"')
                    {
                        var end = text.IndexOf(c, i + 1);
                        if (end < 0) end = text.Length - 1;
                        sb.Append(text, i, end - i + 1);
                        i = end;
                    }
                    else if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                    {
                        while (i < text.Length && text[i] != '\n') i++;
                        sb.Append('\n');
                    }
                    else if (c == '(' && i + 1 < text.Length && text[i + 1] == '*')
                    {
                        var end = text.IndexOf("*)", i + 2, StringComparison.Ordinal);
                        i = end < 0 ? text.Length : end + 1;
                        sb.Append(' ');
                    }
                    else sb.Append(c);
                }
                return sb.ToString();
            }
        }
    }
}
