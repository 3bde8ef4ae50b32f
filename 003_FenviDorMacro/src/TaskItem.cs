/*
 * Turns a compiler message into an immutable task-list entry tied to its macro. The constructor
 * copies the message's fields once and maps its severity to a TaskItemType. The get-only
 * properties never change after that.
 */
using System.Collections.Generic;

namespace FenviDor.Macro
{
    public enum TaskItemType
    {
        Information,
        Warning,
        Error,
        Todo
    }

    public class TaskItem
    {
        private static readonly Dictionary<MacroCompiler.CompilerMessageSeverity, TaskItemType>
            CompilerSeverityMap = new Dictionary<MacroCompiler.CompilerMessageSeverity, TaskItemType>
            {
                {MacroCompiler.CompilerMessageSeverity.Error, TaskItemType.Error},
                {MacroCompiler.CompilerMessageSeverity.Warning, TaskItemType.Warning},
                {MacroCompiler.CompilerMessageSeverity.Info, TaskItemType.Information}
            };

        public TaskItem(MacroCompiler.CompilerMessage compilerMessage, MacroInfo macro)
        {
            Macro = macro;
            // A severity missing from the map makes the indexer throw KeyNotFoundException, and no
            // item is created.
            Type = CompilerSeverityMap[compilerMessage.Severity];
            Content = compilerMessage.Content;
            ColumnNumber = compilerMessage.ColumnNumber;
            LineNumber = compilerMessage.LineNumber;
            FileName = compilerMessage.FileName;
            FilePath = compilerMessage.FilePath;
            MacroName = compilerMessage.MacroName;
            IsSourceFile = compilerMessage.IsSourceFile;
            IsHeaderFile = compilerMessage.IsHeaderFile;
        }

        public MacroInfo Macro { get; }
        public bool IsHeaderFile { get; }

        public TaskItemType Type { get; }
        public string Content { get; }
        public int LineNumber { get; }
        public int ColumnNumber { get; }
        public string FilePath { get; }
        public string FileName { get; }
        public string MacroName { get; }
        public bool IsSourceFile { get; }
    }
}
