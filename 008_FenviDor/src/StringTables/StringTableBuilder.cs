/*
 * Collects strings into a list and packs them into a StrTab record of null-terminated strings with
 * per-string offsets. Reset must run first, since it creates the list (seeded with an empty
 * string) and the lock object. Callers then look up or append strings with GetOrAddStringIndex,
 * which returns one-based positions. Build hands the finished table to the callback set by
 * SetCompletedCallback.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace StringTables
{
    class StringTableBuilder
    {
        /// <summary>
        /// 申请一个"字符串列表"成功之后便会触发的事件。
        /// </summary>
        private Action<StrTab> _newStrTabComplete;

        /// <summary>
        /// 对"字符串列表"堆操作的同步辅助对象
        /// </summary>
        private Object _lockTable;

        /// <summary>
        /// 字符串堆
        /// </summary>
        private List<string> _nameList;

        public void SetCompletedCallback(Action<StrTab> processMethod)
        {
            _newStrTabComplete = processMethod;
        }

        /// <summary>
        /// Does nothing unless a callback was registered.
        /// </summary>
        public void Build()
        {
            if (_newStrTabComplete == null)
            {
                return;
            }

            var t = new StrTab();
            t._nStr = (uint)_nameList.Count;
            List<char> byteList = new List<char>();
            t._offset = new uint[_nameList.Count];
            int sumOfByte = 0;

            for (int i = 0; i < _nameList.Count; i++)
            {
                // Each offset is the running byte count before the string is added. For "" then
                // "ab", the offsets are 0 and 1.
                t._offset[i] = (uint)sumOfByte;
                byteList.AddRange(_nameList[i].ToCharArray());
                byteList.Add('\0');
                sumOfByte += Encoding.UTF8.GetBytes(_nameList[i].ToCharArray()).Length + 1;
            }

            // Pads the total to a multiple of 4. For "" and "abc", the sum is 1+4=5, so three
            // terminators are appended, giving 8.
            if (sumOfByte % 4 != 0)
            {
                int num = 4 - (sumOfByte % 4);
                for (int i = 0; i < num; i++)
                {
                    byteList.Add('\0');
                    sumOfByte++;
                }
            }
            t._nByte = (uint)sumOfByte;
            t._buf = byteList.ToArray();

            _newStrTabComplete(t);
        }

        /// <summary>
        /// A null argument is ignored, so the current list stays.
        /// </summary>
        public void UseStringList(List<string> tab)
        {
            if (null != tab)
            {
                _nameList = tab;
            }
        }

        public uint GetOrAddStringIndex(string name)
        {
            int index = _nameList.IndexOf(name);
            if (index < 0)
            {
                uint result;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_lockTable, ref lockTaken);
                    index = _nameList.IndexOf(name);
                    if (index < 0)
                    {
                        _nameList.Add(name);
                        // The count after Add is the new item's zero-based position plus one,
                        // which matches the index+1 results below.
                        result = (uint)_nameList.Count;
                    }
                    else
                    {
                        result = (uint)(index + 1);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(_lockTable);
                    }
                }
                return result;
            }

            return (uint)(index + 1);
        }

        public void Reset()
        {
            _nameList = new List<string>();
            // The empty string takes list position 0, so GetOrAddStringIndex returns 1 for it.
            _nameList.Add(string.Empty);
            _lockTable = new Object();
        }
    }
}
