/*
 * log4net pattern converter that writes the entry assembly's informational version into log lines.
 * The static constructor reads the version once for the whole process. If the entry assembly does
 * not carry exactly one such attribute, Version stays null. Convert writes it only when the state
 * is a LoggingEvent, and writing a null string outputs nothing.
 */
using log4net.Core;
using log4net.Util;
using System.IO;
using System.Reflection;

namespace FenviDor.Services.Logging
{
    #region Using Directives

    #endregion

    public class AssemblyVersionPatternConverter : PatternConverter
    {
        #region Constants and Fields

        private static readonly string Version;

        #endregion

        #region Constructors and Destructors

        static AssemblyVersionPatternConverter()
        {
            var customAttributes =
                Assembly.GetEntryAssembly().GetCustomAttributes(
                    typeof(AssemblyInformationalVersionAttribute), false);
            if (customAttributes.Length != 1)
            {
                return;
            }

            Version = ((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion;
        }

        #endregion

        #region Methods

        protected override void Convert(TextWriter writer, object state)
        {
            var logEvent = state as LoggingEvent;
            if (logEvent != null)
            {
                writer.Write(Version);
            }
        }

        #endregion
    }
}
