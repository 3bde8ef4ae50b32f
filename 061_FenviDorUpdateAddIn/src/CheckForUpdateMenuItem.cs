#region

using System.Collections;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

#endregion

namespace FenviDor.Update.AddIn
{
    /// <summary>
    /// A menu item that registers itself with the shared updater control when it is constructed,
    /// and then hands itself to the menu builder as its only item.
    /// </summary>
    public class CheckForUpdateMenuItem : MenuItem, IMenuItemBuilder
    {
        #region Constructors and Destructors

        public CheckForUpdateMenuItem()
        {
            // Each new instance replaces the updater's menu item, so only the most recently built
            // one is linked.
            UpdateService.AutomaticUpdater.MenuItem = this;
            // Clicking it checks for an update as the CheckForUpdate command does.
            Click += (sender, e) => new Update.CheckForUpdateCommand().Run();
        }

        #endregion

        #region IMenuItemBuilder Members

        public ICollection BuildItems(Codon codon, object owner)
        {
            // Its text as the host gives a command item.
            Header = codon.Id;
            return new[] { this };
        }

        #endregion
    }
}
