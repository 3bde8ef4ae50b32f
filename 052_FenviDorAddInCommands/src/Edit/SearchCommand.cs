/*
 * Opens the shared search-and-replace manager in plain search mode.
 */
using FenviDor.Hmi.SearchAndReplace;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Edit
{
    public class SearchCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            Torvoto.Infrastructure.IoC.Resolve<SearchAndReplaceManager>().ShowSearchAndReplace(SearchAndReplaceType.Search);
        }

        #endregion
    }
}
