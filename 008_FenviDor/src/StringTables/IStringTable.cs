using System.Collections.Generic;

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
    }
}
