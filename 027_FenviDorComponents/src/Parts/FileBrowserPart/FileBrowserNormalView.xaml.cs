/*
 * Code-behind for the file browser's normal settings view, which lets the locating system find a
 * named control inside it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// FileBrowserNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class FileBrowserNormalView : ILocator
    {
        public FileBrowserNormalView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Passes LocatingHelper a factory that maps the FileOperationAddress location frame to
            // the control of the same name, so the dictionary is built only when the helper
            // invokes the lambda.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {FileBrowserLocationTable.FileOperationAddress, FileOperationAddress}
            });
        }
    }
}
