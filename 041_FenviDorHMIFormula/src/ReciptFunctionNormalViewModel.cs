/*
 * View model for the recipe's Normal settings tab, built around a FormulaNormalInfo model. It can
 * switch to the data item view for the same model. It can also open the CSV path dialog, and
 * writes the import and export settings back into the model only when the user confirms.
 */
namespace FenviDor.HMI.Formula
{
    using Caliburn.Micro;
    using FenviDor.Locating;
    using FenviDor.Project;
    using FenviDor.Services.Fs;
    using FenviDor.View;
    using ICSharpCode.Core;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Windows;
    using StringParser = ICSharpCode.Core.StringParser;

    public class ReciptFunctionNormalViewModel : ScreenBase<FormulaNormalInfo>
    {
        /// <summary>
        /// Initializes a new instance of the ReciptFunctionNormalViewModel class.
        /// </summary>
        public ReciptFunctionNormalViewModel(FormulaNormalInfo model)
        {
            // The display name is a localized resource resolved once, at construction.
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView}");
            this.Model = model;
        }

        protected override object CreateView()
        {
            return new ReciptFunctionNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The flag is reset on the first opening after a formula search, so later openings
            // skip this branch.
            if (FsProjectService.IsSearchFormulaView)
            {
                FsProjectService.IsSearchFormulaView = false;
                MessageLoop.InvokeAsyncAndForget(() => {});
            }
        }
        public void DataSet()
        {
            // Switches to the data item view model and passes the same Model, so both views edit
            // one FormulaNormalInfo.
            Type viewModelType = typeof(ReciptFunctionDataItemViewModel);
            this.TrySwitchToView(this.Model, viewModelType, null);
        }

        /// <summary>
        /// Help lookup key for this screen.
        /// </summary>
        public string HelpContextKey
        {
            get { return "Formula"; }
        }

        public void PathSetting()
        {
            var manager = Caliburn.Micro.IoC.Get<IWindowManager>();
            // Model.GuiExport goes to the dialog's export data and Model.GuiImport to its import
            // data. A null value hides that panel in the dialog.
            var exportView = new ReciptFunctionNormalIECsvViewModel(Model.GuiExport, Model.GuiImport);
            bool? result = manager.ShowDialog(exportView, null, WindowManagerSettings.DefaultShowDialogSettings);
            // ShowDialog returns true only after CommonOk. Cancel, or closing the window, leaves
            // Model untouched.
            if (result == true)
            {
                    Model.GuiExport = exportView.GuiExportData;
                    Model.GuiImport = exportView.GuiImportData;
            }
        }
    }
}
