/*
 * Extension methods that upcast a GraphInfo or GraphStatusInfo to the vector graphic interface it
 * implements. A null argument does not throw. It only writes an error to the log, formatted from a
 * localized resource string with the parameter name and the method name, and the call then
 * returns.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    public static class GraphExtensions
    {
        [NotNull]
        public static IVectorGraphic AsVector([NotNull] this GraphInfo graphInfo)
        {
            if (graphInfo == null)
            {
                LoggingService.Error(string.Format(StringParser.Parse("${res:System.ArgumentNullException.Log}"),
                    "graphInfo", "FenviDor.HMI.GraphExtensions.cs AsVector(GraphInfo)"));
            }
            return graphInfo;
        }

        public static IStatusVectorGraphic AsStatusVector([NotNull] this GraphStatusInfo graphStatusInfo)
        {
            if (graphStatusInfo == null)
            {
                LoggingService.Error(string.Format(StringParser.Parse("${res:System.ArgumentNullException.Log}"),
                    "graphStatusInfo", "FenviDor.HMI.GraphExtensions.cs AsStatusVector(GraphStatusInfo)"));
            }
            return graphStatusInfo;
        }
    }
}
