using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Edit
{
    public class MultiCopyCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        /// <summary>
        /// Does nothing when run.
        /// </summary>
        public override void Run()
        {
            
        }

        #endregion
    }
}
