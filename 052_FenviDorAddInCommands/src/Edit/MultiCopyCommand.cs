using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Edit
{
    public class MultiCopyCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        /// <summary>
        /// Executes the multi-copy that the design surface binds, on the item's owner (a context menu's surface),
        /// else on the focused element.
        /// </summary>
        public override void Run()
        {
            FenviDor.Commands.FenviDorCommands.StudioMultiCopy.Execute(null, Owner as System.Windows.IInputElement);
        }

        #endregion
    }
}
