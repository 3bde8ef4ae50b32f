/*
 * Collects strings into a deduplicated list and turns them into a StrTab that is handed to a
 * registered callback. Reset must run first, because it creates the list, seeds it with an empty
 * string and creates the lock that GetStringIndex uses. ReadEntries only stores the callback.
 * Clear builds the table, saves the list as window metadata, then invokes the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FenviDor.Build.Common.Structs;
using WindowMetadata;

namespace HmiStringTables
{
    internal class StringTableBuilder : StringTables.IStringTable
    {
        private Action<StrTab> _callback;

        private object _syncRoot;

        private List<string> _strings;

        public void ReadEntries(Action<StrTab> a)
        {
            _callback = a;
        }

        public void Clear()
        {
            // Without a callback from ReadEntries, no table is built.
            if (_callback == null)
                return;

            StrTab table = new StrTab();
            table._nStr = (uint)_strings.Count;
            List<char> buffer = new List<char>();
            table._offset = new uint[_strings.Count];

            int byteCount = 0;
            for (int index = 0; index < _strings.Count; index++)
            {
                // Offsets count UTF-8 bytes, including each terminating zero, while buffer holds
                // chars.
                table._offset[index] = (uint)byteCount;
                buffer.AddRange(_strings[index].ToCharArray());
                buffer.Add('\0');
                byteCount += Encoding.UTF8.GetBytes(_strings[index].ToCharArray()).Length + 1;
            }

            // Pads the byte total to a multiple of four; for example, strings "" and "abc" give 1
            // + 4 = 5 bytes, so three zero chars are added and _nByte becomes 8.
            if (byteCount % 4 != 0)
            {
                int padding = 4 - byteCount % 4;
                for (int i = 0; i < padding; i++)
                {
                    buffer.Add('\0');
                    byteCount++;
                }
            }

            table._nByte = (uint)byteCount;
            table._buf = buffer.ToArray();
            WindowMetadataManager.GetInstance().SaveStringTableMetadata(_strings);
            _callback.Invoke(table);
        }

        public uint GetStringIndex(string a)
        {
            int index = _strings.IndexOf(a);
            if (index >= 0)
                return (uint)(index + 1);

            uint result;
            // Searches again under the lock so two callers adding the same new string don't both
            // append it; both branches return list position plus one.
            lock (_syncRoot)
            {
                index = _strings.IndexOf(a);
                if (index < 0)
                {
                    _strings.Add(a);
                    result = (uint)_strings.Count;
                }
                else
                {
                    result = (uint)(index + 1);
                }
            }

            return result;
        }

        public void Reset()
        {
            _strings = new List<string>();
            _strings.Add(string.Empty);
            _syncRoot = new object();
        }

        public void SetStrings(List<string> a)
        {
            if (a == null)
                return;
            // Keeps the caller's list reference; the lock from Reset is left unchanged.
            _strings = a;
        }

        public StringTableBuilder() : base()
        {
        }
    }
}
