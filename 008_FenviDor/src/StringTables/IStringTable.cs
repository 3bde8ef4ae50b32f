using System;
using System.Collections.Generic;
using FenviDor.Build.Common.Structs;

namespace StringTables
{
    /// <summary>
    /// The string table the build collects its strings into.
    /// </summary>
    internal interface IStringTable
    {
        void Clear();

        uint GetStringIndex(string a);

        void SetStrings(List<string> a);

        /// <summary>
        /// Registers the callback that receives the finished string table (StringTableBuilder keeps it and
        /// hands it the table when Clear packs the strings); the system segment stores it.
        /// </summary>
        void ReadEntries(Action<StrTab> a);
    }
}
