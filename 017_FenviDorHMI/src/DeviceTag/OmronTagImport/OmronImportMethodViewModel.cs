/*
 * First step of the Omron tag import: the user chooses between file import and pasted-content
 * import. The choice is stored in the public ImportMethod field as File or Context, and the dialog
 * closes so the opener can read it.
 */
using Foundation.Service.Solution;
using FenviDor.Services.Fs;
using FenviDor.View;
using Foundation.Service.Solution.Utilities;
using System;
using System.IO;
using System.Windows;
using FenviDor.Models;
using Foundation.Service;
using Foundation.Service.Solution.Utilities.StructVariableTag;
using ICSharpCode.Core;
using FenviDor.Macro;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    public class OmronImportMethodViewModel : ScreenBase<object>
    {
        private readonly Guid _deviceId;

        private OmronImportMethodView view;

        public ImportMethodType ImportMethod;

        public OmronImportMethodViewModel(Guid deviceId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            // Stays None if the dialog is closed by any means other than the two choice methods.
            ImportMethod = ImportMethodType.None;
        }

        protected override object CreateView()
        {
            view = new OmronImportMethodView();
            return view;
        }

        public void FileImport()
        {
            ImportMethod = ImportMethodType.File;
            TryClose();
        }
        public void ContentImport()
        {
            ImportMethod = ImportMethodType.Context;
            TryClose();
        }
    }
}
