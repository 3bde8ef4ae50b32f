using FenviDor.HMI;
using FenviDor.UndoRedo;
using Reversible;
using Xunit;

namespace FenviDor.Tests.Libraries
{
    /// <summary>A graph page's undo (055 GraphDesignerUndoRedoSession with 002's Undo/Redo commands) reverses an edit made in one of its editors' sessions.</summary>
    public class ReversibleUndoTests
    {
        private int _width = 10;

        private void SetWidth(UndoRedoSession editor, string name, int value)
        {
            using (var transaction = editor.Begin(name))
            {
                Transaction.AddPropertyChange(v => _width = v, _width, value);
                _width = value;
                transaction.Commit();
            }
        }

        [Fact]
        public void UndoAndRedoOfTheGraphPageReplayTheEditorsEdit()
        {
            var page = new GraphDesignerUndoRedoSession();
            var editor = UndoRedoSession.Create();
            page.AddSession(editor);
            var undo = new UndoCommand(page);
            var redo = new RedoCommand(page);
            Assert.False(undo.CanExecute(null));

            SetWidth(editor, "Width", 25);
            Assert.True(undo.CanExecute(null));
            Assert.Equal("Width", page.GetUndoText());

            undo.Execute(null);
            Assert.Equal(10, _width);
            Assert.True(editor.CanRedo());
            Assert.Empty(page.GetUndoTextList());
            Assert.True(redo.CanExecute(null));

            redo.Execute(null);
            Assert.Equal(25, _width);
            Assert.Equal(new[] { "Width" }, page.GetUndoTextList());
        }

        [Fact]
        public void AnEditorThatWasRemovedNoLongerAddsStepsToThePage()
        {
            var page = new GraphDesignerUndoRedoSession();
            var editor = UndoRedoSession.Create();
            page.AddSession(editor);
            page.RemoveSession(editor);

            SetWidth(editor, "Width", 30);

            Assert.False(page.CanUndo());
            Assert.True(editor.CanUndo());
        }
    }
}
