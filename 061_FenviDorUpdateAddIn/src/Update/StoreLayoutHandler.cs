/*
 * Exposes the static IsStoreInternal flag as IsStore to the host; the update shutdown handlers
 * clear it before closing the application.
 */
#region

using ICSharpCode.SharpDevelop.Gui;

#endregion

namespace FenviDor.Update.AddIn.Update
{
    internal class StoreLayoutHandler : IStoreLayoutHandler
    {
        #region Constants and Fields

        internal static bool IsStoreInternal = true;

        #endregion

        #region IStoreLayoutHandler Members

        public bool IsStore
        {
            get
            {
                return IsStoreInternal;
            }
        }

        #endregion
    }
}
