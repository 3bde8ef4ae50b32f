/*
 * Joins edit and undo/redo commands with a designer double-click notification.
 */
using EditCommands;
using FenviDor.UndoRedo;

namespace DesignerCommands {
	internal interface ObraFenerCommands : IEditCommands, IUndoRedo
	{
		void NotifyDesignerDoubleClicked();
	}
}
