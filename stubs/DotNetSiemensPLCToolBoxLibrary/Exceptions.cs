// Stand-in for the exceptions of DotNetSiemensPLCToolBoxLibrary's DB source parser
// (DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5.Excep), as the address-label import catches them.
using System;
using System.Collections.Generic;

namespace DotNetSiemensPLCToolBoxLibrary.DataTypes.Blocks.Step7V5.Excep
{
    /// <summary>The parser failed for a reason of its own.</summary>
    public class SiemensUnknownException : Exception
    {
        public SiemensUnknownException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The text is no data block with absolute addresses (no DATA_BLOCK, no declarations, or optimized access).</summary>
    public class SiemensInvalidDBException : Exception
    {
        public SiemensInvalidDBException(string message) : base(message) { }
    }

    /// <summary>Declarations use types whose layout is not known (user types, FB instances); Types maps each to a variable using it.</summary>
    public class SiemensInvalidTypeException : Exception
    {
        public SiemensInvalidTypeException(Dictionary<string, string> types)
            : base("Unknown data types: " + string.Join(",", types.Keys))
        {
            Types = types;
        }

        public Dictionary<string, string> Types { get; private set; }
    }

    /// <summary>Declarations that could not be read, by the full names of their variables.</summary>
    public class SiemensVariableParseException : Exception
    {
        public SiemensVariableParseException(List<string> variableFullNames)
            : base("Declarations that could not be read: " + string.Join(",", variableFullNames))
        {
            VariableFullNames = variableFullNames;
        }

        public List<string> VariableFullNames { get; private set; }
    }
}
