using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torvoto;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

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

        /// <summary>
        /// The build's macro check (the pipeline awaits it for the main and the sub CPU).
        /// </summary>
        Task<bool> Check(IRuleContext ruleContext, Location parentLocation, bool ignoreProtected = false, bool isBuildSubBin = false);
    }
}
