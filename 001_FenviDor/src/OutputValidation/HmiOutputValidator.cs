/*
 * Checks that an HMI output file is readable XML whose root has an HMIs child element. Validate
 * first writes a progress line to the output category, then LoadDocument parses the file. Any
 * failure becomes an error task on that same category. A failed check therefore shows up both as a
 * false return and as a listed error.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Workbench;
using System.Xml;
using System.Xml.Linq;

namespace OutputValidation
{
    internal class HmiOutputValidator : ValidatorBase
    {
        private readonly ILoggingService _loggingService;
        private readonly IStringParser _stringParser;

        public HmiOutputValidator([NotNull] ILoggingService loggingService, [NotNull] IStringParser stringParser)
        {
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            _loggingService = loggingService;
            _stringParser = stringParser;
        }

        public bool Validate(string fileName, IOutputCategory outputCategory)
        {
            outputCategory.AppendLine(_stringParser.Parse("${res:Trans_FD2000_Output_CheckData}"));

            XDocument tempXDocument = this.LoadDocument(fileName, outputCategory);
            // LoadDocument has already reported the failure, so this only returns false.
            if (tempXDocument == null)
                return false;

            // Only a direct child of the root named HMIs counts, and a deeper element with that
            // name does not.
            if (tempXDocument.Root.Element("HMIs") == null)
            {
                ReportMissingSubNode("HMIs", tempXDocument.Root, fileName, outputCategory);
                return false;
            }

            return true;
        }

        #region Private Helper

        private XDocument LoadDocument(string fileName, IOutputCategory outputCategory)
        {
            XDocument tempDocument;
            try
            {
                // SetLineInfo lets the root act as IXmlLineInfo in ReportMissingSubNode; without
                // it the reported line and position would be 0.
                tempDocument = XDocument.Load(fileName, LoadOptions.SetLineInfo);
            }
            catch (Exception tempEx)
            {
                var tempOutput = _stringParser.Parse("${res:Trans_FD2000_Output_ReadFailed}");
                _loggingService.Error(tempOutput, tempEx);
                outputCategory.AppendLine(tempOutput);

                var tempXmlEx = tempEx as XmlException;
                outputCategory.AddErrorTask(fileName,
                                            tempXmlEx == null ? 0 : tempXmlEx.LineNumber,
                                            tempXmlEx == null ? 0 : tempXmlEx.LinePosition,
                                            tempEx.Message);

                return null;
            }

            return tempDocument;
        }

        private void ReportMissingSubNode(string node, IXmlLineInfo lineInfo, string fileName, IOutputCategory outputCategory)
        {
            outputCategory.AddErrorTask(fileName, lineInfo.LineNumber, lineInfo.LinePosition, _stringParser.Format("${res:Trans_FD2000_Output_MissingSubNode}", node));
        }

        #endregion
    }
}
