/*
 * Serializable container holding a list of MacroModel instances together with a project location
 * string.
 */
using System;
using System.Collections.Generic;
using FenviDor.Macro;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Macro
{
    [Serializable]
    public class MacroLibModel : ModelBaseModel
    {
        public List<MacroModel> Macros { get; set; }

        public string ProjectLocation { get; set; }
    }
}
