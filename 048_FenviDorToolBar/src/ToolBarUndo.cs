/*
 * The undo variant of the undo/redo dropdown button. It supplies the undo history as the list
 * source, wires the button to StudioUndo and takes its texts from resources. Picking a list entry
 * undoes that many steps in the current session.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;
    using FenviDor.UndoRedo;

    internal class ToolBarUndo : UndoRedoButtonControl, IStatusUpdate
    {
        public ToolBarUndo()
        {

            this.UpdateText();
            this.ImagePath = "Resources/Undo.png";
            this.UndoRedoButton.Command = FenviDorCommands.StudioUndo;
            this.DropListInfo = StringParser.Parse("${res:FenviDor.ToolBar.UndoDropListText}");
        }

        /// <summary>
        /// Called from the base constructor before this constructor body runs, so it reads only the
        /// static service.
        /// </summary>
        protected override object GetUndoRedoCollection()
        {
            return UndoRedoService.UndoCollection;
        }

        /// <summary>
        /// times is the picked index plus one. The base hook runs first, then the session undoes
        /// that many steps.
        /// </summary>
        protected override void ExcuteUndoRedo(int times)
        {
            base.ExcuteUndoRedo(times);
            UndoRedoService.CurrentSession.Undo(times);
        }

        public void UpdateText()
        {
            this.ButtonText = StringParser.Parse("${res:FenviDor.ToolBar.Undo}");
        }

        public void UpdateStatus()
        {

        }
    }
}
