/*
 * Opens the shared search-and-replace manager in its replace window mode.
 */
using FenviDor.Hmi.SearchAndReplace;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Edit
{
    public class ReplaceCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            Torvoto.Infrastructure.IoC.Resolve<SearchAndReplaceManager>().ShowSearchAndReplace(SearchAndReplaceType.ReplaceWindow);
        }

        #endregion
    }
}
