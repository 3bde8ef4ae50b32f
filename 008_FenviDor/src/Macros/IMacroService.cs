using System;
using System.Collections.Generic;
using Torvoto;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Macro;

namespace Macros
{
    /// <summary>
    /// The project's macros and macro passwords as the build compiles and writes them.
    /// </summary>
    internal interface IMacroService
    {
        MacInf GetMacInf(Guid id);

        IEnumerable<MacroModel> GetMacros();

        FileName GetWin32BinaryFileName(MacroModel macro);
    }
}
