/*
 * Carries the outcome of macro preprocessing. PreProcessMessage is one diagnostic with a severity
 * and a line and column position. PreProcessResult pairs the processed text with those
 * diagnostics.
 */
using FenviDor.Macro;

using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;

namespace FenviDor.Macro
{
    public class PreProcessMessage
    {
        public MacroCompiler.CompilerMessageSeverity Severity { get; private set; }
        public string Message { get; private set; }
        public int LineNumber { get; private set; }
        public int ColumnNumber { get; private set; }

        public PreProcessMessage(string message, MacroCompiler.CompilerMessageSeverity severity, int lineNumber, int columnNumber)
        {
            this.Message = message;
            this.Severity = severity;
            this.LineNumber = lineNumber;
            this.ColumnNumber = columnNumber;
        }
    }

    public class PreProcessResult
    {
        public string Result { get; private set; }

        /// <summary>
        /// Never null; the one-argument constructor supplies an empty sequence.
        /// </summary>
        [NotNull]
        public IEnumerable<PreProcessMessage> Messages { get; private set; }

        /// <summary>
        /// Enumerates Messages on every call and is true when at least one message has Error
        /// severity, so warnings alone leave it false.
        /// </summary>
        public bool HasErrors
        {
            get { return Messages.Any(t => t.Severity == MacroCompiler.CompilerMessageSeverity.Error); }
        }

        public PreProcessResult(string result): this(result, Enumerable.Empty<PreProcessMessage>())
        {
        }

        /// <summary>
        /// The sequence is stored as given, not copied, so a lazily evaluated sequence is evaluated
        /// again on every HasErrors call.
        /// </summary>
        public PreProcessResult(string result, [NotNull] IEnumerable<PreProcessMessage> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException("messages");
            }

            Result = result;
            Messages = messages;
        }
    }
}    
