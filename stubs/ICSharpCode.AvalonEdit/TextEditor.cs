// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.TextEditor: a WPF text box that keeps its text in
// a TextDocument and speaks in its offsets, lines and columns.
using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>A 1-based line and column in the text.</summary>
    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; set; }

        public int Column { get; set; }
    }

    public class TextEditor : TextBox
    {
        TextDocument document;
        bool syncing;

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextArea = new TextArea(this);
            Document = new TextDocument();
            TextChanged += (s, e) => Sync(() => document.Text = Text);
            SelectionChanged += (s, e) => TextArea.OnSelectionChanged();
        }

        public TextDocument Document
        {
            get { return document; }
            set
            {
                if (document != null)
                {
                    document.TextChanged -= DocumentTextChanged;
                    document.UndoStack.Cleared -= UndoCleared;
                }
                document = value ?? new TextDocument();
                document.TextChanged += DocumentTextChanged;
                document.UndoStack.Cleared += UndoCleared;
                Sync(() => Text = document.Text);
            }
        }

        public TextArea TextArea { get; }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        public bool ShowLineNumbers { get; set; }

        public int CaretOffset
        {
            get { return CaretIndex; }
            set { CaretIndex = value; }
        }

        /// <summary>The line and column under the point; null when no character is there.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            int offset = GetCharacterIndexFromPoint(point, true);
            if (offset < 0) return null;
            var line = document.GetLineByOffset(offset);
            return new TextViewPosition(line.LineNumber, offset - line.Offset + 1);
        }

        public void ScrollTo(int line, int column)
        {
            if (line >= 1 && line <= LineCount)
                ScrollToLine(line - 1);
        }

        void DocumentTextChanged(object sender, EventArgs e)
        {
            Sync(() => Text = document.Text);
        }

        void UndoCleared(object sender, EventArgs e)
        {
            IsUndoEnabled = false;
            IsUndoEnabled = true;
        }

        void Sync(Action action)
        {
            if (syncing) return;
            syncing = true;
            try { action(); }
            finally { syncing = false; }
        }
    }

    /// <summary>The editing area of the editor: its context menu and selection.</summary>
    public class TextArea
    {
        readonly TextEditor editor;

        internal TextArea(TextEditor editor)
        {
            this.editor = editor;
        }

        public System.Windows.Controls.ContextMenu ContextMenu
        {
            get { return editor.ContextMenu; }
            set { editor.ContextMenu = value; }
        }

        public event EventHandler SelectionChanged;

        internal void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
