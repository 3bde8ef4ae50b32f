/*
 * The redo variant of the undo/redo dropdown button. It supplies the redo history as the list
 * source, wires the button to StudioRedo and takes its texts from resources. Picking a list entry
 * redoes that many steps in the current session.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;
    using FenviDor.UndoRedo;

    internal class ToolBarRedo : UndoRedoButtonControl, IStatusUpdate
    {
        public ToolBarRedo()
        {
            this.UpdateText();
            this.ImagePath = "Resources/Redo.png";
            this.UndoRedoButton.Command = FenviDorCommands.StudioRedo;
            this.DropListInfo = StringParser.Parse("${res:FenviDor.ToolBar.RedoDropListText}");
        }

        /// <summary>
        /// Called from the base constructor before this constructor body runs, so it reads only the
        /// static service.
        /// </summary>
        protected override object GetUndoRedoCollection()
        {
            return UndoRedoService.RedoCollection;
        }

        /// <summary>
        /// times is the picked index plus one. The base hook runs first, then the session redoes
        /// that many steps.
        /// </summary>
        protected override void ExcuteUndoRedo(int times)
        {
            base.ExcuteUndoRedo(times);
            UndoRedoService.CurrentSession.Redo(times);
        }

        public void UpdateText()
        {
            this.ButtonText = StringParser.Parse("${res:FenviDor.ToolBar.Redo}");
        }

        public void UpdateStatus()
        {
            
        }
    }
}
