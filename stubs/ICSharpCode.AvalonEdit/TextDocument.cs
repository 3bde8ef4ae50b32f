// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.Document: the text of an editor with its lines
// (1-based line and column numbers, 0-based offsets) and its undo stack.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        string text = "";
        List<int> lineStarts = new List<int> { 0 };

        public TextDocument()
        {
            UndoStack = new UndoStack();
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                lineStarts = new List<int> { 0 };
                for (int i = 0; i < text.Length; i++)
                    if (text[i] == '\n')
                        lineStarts.Add(i + 1);
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int LineCount
        {
            get { return lineStarts.Count; }
        }

        public UndoStack UndoStack { get; }

        public event EventHandler TextChanged;

        public void Insert(int offset, string insertedText)
        {
            if (offset < 0 || offset > text.Length) throw new ArgumentOutOfRangeException(nameof(offset));
            Text = text.Insert(offset, insertedText ?? "");
        }

        public string GetText(int offset, int length)
        {
            return text.Substring(offset, length);
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > lineStarts.Count) throw new ArgumentOutOfRangeException(nameof(number));
            int start = lineStarts[number - 1];
            int end = number < lineStarts.Count ? lineStarts[number] : text.Length;
            int delimiter = 0;
            if (end > start && text[end - 1] == '\n') delimiter++;
            if (end - delimiter > start && text[end - delimiter - 1] == '\r') delimiter++;
            return new DocumentLine(number, start, end - start - delimiter);
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            int index = lineStarts.BinarySearch(offset);
            return GetLineByNumber((index >= 0 ? index : ~index - 1) + 1);
        }

        /// <summary>The offset of a 1-based line and column; a column past the line's end is its end.</summary>
        public int GetOffset(int line, int column)
        {
            var documentLine = GetLineByNumber(line);
            return documentLine.Offset + Math.Max(0, Math.Min(column - 1, documentLine.Length));
        }
    }

    public class DocumentLine
    {
        internal DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }
    }

    public class UndoStack
    {
        /// <summary>Forgets every step that could be undone or redone.</summary>
        public void ClearAll()
        {
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        internal event EventHandler Cleared;
    }
}
