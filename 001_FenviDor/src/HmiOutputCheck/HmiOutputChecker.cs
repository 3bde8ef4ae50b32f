/*
 * Checks that an XML file can be loaded and that its root element has a direct child named HMIs,
 * writing progress and problems to a workbench output category. ValidateHmiFile writes a localized
 * checking line, then TryLoadDocument parses the file with line information kept. On any load
 * failure the error is logged, written as a line and passed to the reporter with file path,
 * position and message, and the check returns false. When the child is absent, ReportMissingNode
 * reports the root element's position with a formatted message. The static helpers take and return
 * object and each do one cast and one call.
 */
namespace HmiOutputCheck
{
    using ICSharpCode.AvalonEdit.Highlighting;
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml;
    using System.Xml.Linq;

    internal partial class HmiOutputChecker : YNek2tTbwV2RVkPBvn.ValidatorBase
    {
        /// <summary>
        /// Both are held as object and cast back to their service interfaces inside the static
        /// helpers.
        /// </summary>
        private readonly object loggingService;
        private readonly object stringParser;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HmiOutputChecker([Torvoto.Annotations.NotNullAttribute] Torvoto.Services.ILoggingService loggingService, [Torvoto.Annotations.NotNullAttribute] Torvoto.Services.IStringParser stringParser)
        {
            InitializeBase(this);
            // These checks run only after InitializeBase, so a null argument throws with the base
            // already initialized.
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            this.loggingService = loggingService;
            this.stringParser = stringParser;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValidateHmiFile(string filePath, FenviDor.Workbench.IOutputCategory output)
        {
            // The resource key is resolved by the string parser before the text becomes rich text
            // for the output.
            AppendOutputLine(output, ToRichText(ParseString(this.stringParser, "${res:Trans_FD2000_Output_CheckData}")));
            XDocument document = TryLoadDocument(filePath, output);
            if (document == null)
            {
                return false;
            }
            // Element searches only the root's direct children, and the XName built from "HMIs"
            // has no namespace, so an HMIs element that is deeper or in a namespace does not
            // count.
            if (GetChildElement(GetRootElement(document), ToXName("HMIs")) != null)
            {
                return true;
            }
            // The cast to IXmlLineInfo relies on XElement implementing it, and the position is
            // meaningful because TryLoadDocument loads with SetLineInfo.
            ReportMissingNode("HMIs", (IXmlLineInfo) GetRootElement(document), filePath, output);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XDocument TryLoadDocument(string filePath, FenviDor.Workbench.IOutputCategory output)
        {
            XDocument document;
            try
            {
                // SetLineInfo keeps element line and column data so ReportMissingNode can point at
                // the root's start tag.
                document = (XDocument) LoadDocument(filePath, LoadOptions.SetLineInfo);
            }
            catch (Exception exception)
            {
                // The same resolved text goes to the log and to the output.
                string message = (string) ParseString(this.stringParser, "${res:Trans_FD2000_Output_ReadFailed}");
                LogError(this.loggingService, message, exception);
                AppendOutputLine(output, ToRichText(message));
                XmlException xmlException = exception as XmlException;
                OutputReporter.NGy56vDOfC5gOAaG1M.WGAC7mgtC(output, filePath, (xmlException == null) ? 0 : GetExceptionLineNumber(xmlException), (xmlException == null) ? 0 : GetExceptionLinePosition(xmlException), GetExceptionMessage(exception));
                return null;
            }
            return document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMissingNode(string nodeName, IXmlLineInfo lineInfo, string filePath, FenviDor.Workbench.IOutputCategory output)
        {
            // The node name is the sole argument substituted into the missing-node resource text.
            OutputReporter.NGy56vDOfC5gOAaG1M.WGAC7mgtC(output, filePath, GetNodeLineNumber(lineInfo), GetNodeLinePosition(lineInfo), FormatMessage(this.stringParser, "${res:Trans_FD2000_Output_MissingSubNode}", new object[] { nodeName }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseString(object o, object t)
        {
            return ((Torvoto.Services.IStringParser) o).Parse((string) t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToRichText(object o)
        {
            return (RichText) ((string) o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AppendOutputLine(object o, object t)
        {
            ((FenviDor.Workbench.IOutputCategory) o).AppendLine((RichText) t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRootElement(object o)
        {
            return ((XDocument) o).Root;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToXName(object o)
        {
            return (XName) ((string) o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildElement(object o, object t)
        {
            return ((XContainer) o).Element((XName) t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadDocument(object o, LoadOptions t)
        {
            // With DTDs prohibited and no resolver, any DOCTYPE makes the reader throw an
            // XmlException, which TryLoadDocument reports like any other parse error.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create((string) o, settings))
            {
                // XDocument.Load reads the whole document before returning, so disposing the
                // reader afterwards leaves the document usable.
                return XDocument.Load(reader, t);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object o, object t, object exception)
        {
            ((Torvoto.Services.ILoggingService) o).Error(t, (Exception) exception);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetExceptionLineNumber(object o)
        {
            return ((XmlException) o).LineNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetExceptionLinePosition(object o)
        {
            return ((XmlException) o).LinePosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object o)
        {
            return ((Exception) o).Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNodeLineNumber(object o)
        {
            return ((IXmlLineInfo) o).LineNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNodeLinePosition(object o)
        {
            return ((IXmlLineInfo) o).LinePosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatMessage(object o, object t, object args)
        {
            // The argument array is passed through unchanged as the values for the format
            // placeholders.
            return Torvoto.Services.ServiceExtensions.Format((Torvoto.Services.IStringParser) o, (string) t, (object[]) args);
        }
    }
}
