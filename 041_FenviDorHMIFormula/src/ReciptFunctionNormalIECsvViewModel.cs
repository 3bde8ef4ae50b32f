/*
 * A dialog view model for the recipe's CSV import and export path settings. The owner passes in
 * the export and import data objects. Each panel is made visible only when its data object is
 * non-null. On initialize, a child import or export view model is resolved from the container,
 * loaded with the current project's device and address label services, and activated as a child of
 * this screen. CommonOk and CommonOkCancel close the dialog with true or false. The caller reads
 * GuiExportData and GuiImportData back only on true.
 */
namespace FenviDor.HMI.Formula
{
    using Caliburn.Micro;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Components.Common.GuiExport;
    using FenviDor.Hmi.Components.Common.GuiImport;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Common.GuiExport;
    using FenviDor.Hmi.Models.Components.Common.GuiImport;
    using FenviDor.Hmi.Services;
    using FenviDor.Locating;
    using FenviDor.View;
    using ICSharpCode.Core;
    using System.Windows;

    /// <summary>
    /// Screen base typed to FormulaNormalInfo. The import and export settings live in the
    /// properties below, not in Model.
    /// </summary>
    public class ReciptFunctionNormalIECsvViewModel : ScreenBase<FormulaNormalInfo>
    {
        private readonly IDependencyResolver _resolver;

        #region Property

        private GuiImportViewModel _guiImportView;
        private GuiExportViewModel _guiExportView;
        private Visibility _importShow;
        private GuiImportData _guiImportData;
        private Visibility _exportShow;
        private GuiExportData _guiExportData;
        #endregion

        #region Ctor

        /// <summary>
        /// The parameter named guiImportData is the export data and guiExportData is the import
        /// data. Each goes to the property of its own type, and its nullness hides the matching
        /// panel.
        /// </summary>
        public ReciptFunctionNormalIECsvViewModel(GuiExportData guiImportData, GuiImportData guiExportData)
        {
            // Both panels start visible and are collapsed below only when their data is missing.
            ExportShow = Visibility.Visible;
            ImportShow = Visibility.Visible;
            GuiImportData = guiExportData;
            if (guiExportData == null)
                ImportShow = Visibility.Collapsed;
            // Assigned through the field rather than the property, so no change notification is
            // raised while constructing.
            _guiExportData = guiImportData;
            if (guiImportData == null)
                ExportShow = Visibility.Collapsed;
        }

        /// <summary>
        /// With this constructor both data properties stay null, so OnInitialize creates neither
        /// child view. Both Show properties keep their default, which is Visible.
        /// </summary>
        public ReciptFunctionNormalIECsvViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new System.ArgumentNullException("resolver");
        }

        #endregion

        public GuiImportViewModel GuiImportView
        {
            get { return _guiImportView; }
            set
            {
                if (_guiImportView == value) return;
                _guiImportView = value;
                NotifyOfPropertyChange(() => GuiImportView);
            }
        }

        public GuiExportViewModel GuiExportView
        {
            get { return _guiExportView; }
            set
            {
                if (_guiExportView == value) return;
                _guiExportView = value;
                NotifyOfPropertyChange(() => GuiExportView);
            }
        }

        /// <summary>
        /// Needs HmiServices.ProjectService.CurrentProject to be set, because both services are
        /// read before the null checks on the data.
        /// </summary>
        protected override void OnInitialize()
        {
            var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            var addressLabelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;

            base.OnInitialize();
            if (GuiImportData != null)
            {
                // A fresh GuiImportViewModel comes from the container each time. Its Model is
                // built by a container-resolved GuiImportInfo loaded from the import data and the
                // project services.
                GuiImportView = Torvoto.Infrastructure.IoC.Resolve<GuiImportViewModel>();
                GuiImportView.ElementType = GuiElementType.Recipe;
                GuiImportView.Model = Torvoto.Infrastructure.IoC.Resolve<GuiImportInfo>().Load(GuiImportData, deviceService, addressLabelService);
                // ActivateWith ties the child's activation to this screen, so it activates when
                // this dialog activates.
                GuiImportView.ActivateWith(this);
            }
            if (GuiExportData != null)
            {
                // Mirrors the import branch for export data, using GuiExportViewModel and
                // GuiExportInfo.
                GuiExportView = Torvoto.Infrastructure.IoC.Resolve<GuiExportViewModel>();
                GuiExportView.ElementType = GuiElementType.Recipe;
                GuiExportView.Model = Torvoto.Infrastructure.IoC.Resolve<GuiExportInfo>().Load(GuiExportData, deviceService, addressLabelService);
                GuiExportView.ActivateWith(this);
            }
        }

        /// <summary>
        /// The title is set from a localized resource when the view is created, not in the
        /// constructor.
        /// </summary>
        protected override object CreateView()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Recipe.Recipe.Path.Settings}");
            return new ReciptFunctionNormalIECsvView();
        }
        public Visibility ImportShow
        {
            get { return _importShow; }

            set
            {
                if (_importShow == value) return;
                _importShow = value;
                NotifyOfPropertyChange(() => ImportShow);
            }
        }

        public GuiImportData GuiImportData
        {
            get { return _guiImportData; }
            set
            {
                if (_guiImportData == value) return;
                _guiImportData = value;
                NotifyOfPropertyChange(() => GuiImportData);
            }
        }

        public Visibility ExportShow
        {
            get { return _exportShow; }

            set
            {
                if (_exportShow == value) return;
                _exportShow = value;
                NotifyOfPropertyChange(() => ExportShow);
            }
        }

        public GuiExportData GuiExportData
        {
            get { return _guiExportData; }
            set
            {
                if (_guiExportData == value) return;
                _guiExportData = value;
                NotifyOfPropertyChange(() => GuiExportData);
            }
        }
        /// <summary>
        /// Closing with true is the only result that makes the caller copy the edited data back
        /// into its model.
        /// </summary>
        public void CommonOk()
        {
            TryClose(true);
        }

        /// <summary>
        /// Closing with false leaves the caller's model unchanged.
        /// </summary>
        public void CommonOkCancel()
        {
            TryClose(false);
        }
    }
}
