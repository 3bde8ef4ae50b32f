/*
 * Checks that an HMI file can be read as XML and that its root element has an HMIs child, writing
 * any problem to an output category. ValidateHmis first writes a check-started message, then loads
 * the file through LoadXmlDocument and inspects the root. Each failure writes a message located by
 * file, line and position, and returns false. Line info is kept at load time so that a missing
 * node can be reported at the root's position. All message texts are resolved through the string
 * parser, and read failures are also logged.
 */
using System;
using System.Xml;
using System.Xml.Linq;

using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Workbench;
using FenviDor.Hmi.Transform;
using WorkbenchHelpers;

namespace HmiConversion
{
    /// <summary>
    /// Model that transforms hmi into hmi package.
    /// </summary>
    class HmiFileImporter : IDataChecker
    {
        private readonly ILoggingService loggingService;
        private readonly IStringParser stringParser;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="loggingService">Logging service.</param>
        /// <param name="stringParser">String parser to get resources strings.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="loggingService"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="stringParser"/> is null.
        /// </exception>
        public HmiFileImporter([NotNull] ILoggingService loggingService, [NotNull] IStringParser stringParser)
        {
            if (loggingService == null)
                throw new System.ArgumentNullException("loggingService");
            if (stringParser == null)
                throw new System.ArgumentNullException("stringParser");

            this.loggingService = loggingService;
            this.stringParser = stringParser;
        }

        /// <summary>
        /// Check if tanslating HMI is valid.
        /// </summary>
        /// <param name="hmiFullName">Full path of HMI.</param>
        /// <param name="outputCategory">Output category of HMI.</param>
        /// <returns>True if HMI is valid; else, false.</returns>
        public bool ValidateHmis(string hmiFullName, IOutputCategory outputCategory)
        {
            // Written before loading, so the output shows the check even when the file cannot be
            // read.
            outputCategory.AppendLine(stringParser.Parse("${res:Trans_FD2000_Output_CheckData}"));

            // Null means the load failed and has already been reported, so nothing more is written
            // here.
            XDocument document = LoadXmlDocument(hmiFullName, outputCategory);
            if (document == null)
                return false;

            if (document.Root.Element("HMIs") == null)
            {
                // The root can serve as IXmlLineInfo with real positions only because the document
                // was loaded with LoadOptions.SetLineInfo.
                ReportXmlSubNodeMissing("HMIs", document.Root, hmiFullName, outputCategory);
                return false;
            }

            return true;
        }

        private XDocument LoadXmlDocument(string hmiFullName, IOutputCategory outputCategory)
        {
            XDocument document;

            try
            {
                // DTDs are parsed, but with no resolver, so resources they reference are not
                // fetched; whitespace-only nodes are dropped.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null, IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(hmiFullName, settings))
                    document = XDocument.Load(reader, LoadOptions.SetLineInfo);
            }
            catch (Exception ex)
            {
                string message = stringParser.Parse("${res:Trans_FD2000_Output_ReadFailed}");
                loggingService.Error(message, ex);
                outputCategory.AppendLine(message);
                var xmlException = ex as XmlException;
                WorkbenchExtensions.AppendLocatedMessage(outputCategory, hmiFullName, xmlException == null ? 0 : xmlException.LineNumber, xmlException == null ? 0 : xmlException.LinePosition, ex.Message);
                return null;
            }

            return document;
        }

        private void ReportXmlSubNodeMissing(string subNodelName, IXmlLineInfo location, string hmiFullName, IOutputCategory outputCategory)
        {
            // The resource text is formatted with the missing node's name, such as "HMIs".
            WorkbenchExtensions.AppendLocatedMessage(outputCategory, hmiFullName, location.LineNumber, location.LinePosition, stringParser.Format("${res:Trans_FD2000_Output_MissingSubNode}", subNodelName));
        }
    }
}
