/*
 * Builds the update service once, at construction, from the AddIn tree path below, passing itself
 * as the caller. A missing path is swallowed, so UpdateService stays null; an item of another type
 * also leaves it null through the as cast.
 */
using ICSharpCode.Core;
using FenviDor.Update;

namespace FenviDor.Services
{
    public class AddInUpdateServiceProvider : IUpdateServiceProvider
    {
        #region Internal Fields

        private static readonly string UpdateServicePath = "/FenviDor/Services/UpdateService";

        #endregion Internal Fields

        #region Public Constructors

        public AddInUpdateServiceProvider()
        {
            try
            {
                UpdateService = AddInTree.BuildItem(UpdateServicePath, this) as IUpdateService;
            }
            catch (TreePathNotFoundException)
            {
                // Do nothing.
            }
        }

        #endregion Public Constructors

        #region Public Properties

        public IUpdateService UpdateService
        {
            get;
            private set;
        }

        #endregion Public Properties
    }
}
