using System.IO;
using System.Windows.Input;
using ICSharpCode.SharpDevelop.Project.Commands;
using Torvoto.Obdetor.Commons.Windows.Commands;

namespace FenviDor.Hmi.Navigate
{
    /// <summary>
    /// Commands that take the user to a place outside the designer, bound from views through
    /// <see cref="Instance"/> (the recovery view's link to the folder a project was saved in).
    /// </summary>
    public class NavService
    {
        public static readonly NavService Instance = new NavService();

        private NavService()
        {
            OpenFolderCommand = new DelegateCommand<string>(OpenFolder.OpenFolderInExplorer, Directory.Exists);
        }

        /// <summary>
        /// Shows the folder given as the command parameter in the system's file browser; a folder
        /// that is not there can't be shown.
        /// </summary>
        public ICommand OpenFolderCommand { get; private set; }
    }
}
