/*
 * Edits the normal settings of a file browser part: font type and size, a list of file extension
 * entries, and an optional output address. Font sizes come from one of two shared lists chosen by
 * font type. The constructor normalizes the model's size once, and later font-type changes on the
 * model repeat that step through a PropertyChanged handler. The handler is attached when the view
 * loads and detached when the screen closes, and it also reloads the output address editor that
 * OnInitialize creates and activates. Locate sends matching location requests to that address
 * editor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Presentation.Services;
using IMessageService = Torvoto.Presentation.Services.IMessageService;
using Torvoto.Services;
using FenviDor.View;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using System.Linq;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Windows;
using FenviDor.Models;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    public class FileBrowserNormalViewModel : ConductorWithModel<object, FileBrowserNormalInfo>, ILocator
    {

        #region Fields

        /// <summary>
        /// Fallback size written to the model when its current size is not in FontSizes; it is set
        /// together with FontSizes according to the font type.
        /// </summary>
        private int _defaultValue;
        private readonly IStringParser _stringParser;
        private readonly IMessageService _messageService;

        private string _fileOperationDescription;

        private ObservableCollection<int> _fontSizes;
        /// <summary>
        /// Static lists shared by every instance; FontSizes is assigned one of these references,
        /// not a copy, so changing the list through any view model changes it for all of them.
        /// </summary>
        private static readonly ObservableCollection<int> BitmapFontSizeCollection = new ObservableCollection<int> { 16, 24 };
        private static readonly ObservableCollection<int> VectorFontSizeCollection = new ObservableCollection<int> { 12, 16, 20, 24, 28, 32 };

        /// <summary>
        /// 扩展名.
        /// </summary>
        private FileExtensionNameItem _currentSelectedItem;

        private bool _canDelete;

        private SmartAddressViewModel _outputAddressView;
        #endregion

        #region Public Properties

        [NotNull]
        public string FileOperationDescription
        {
            get { return _fileOperationDescription; }
            private set
            {
                if (value == _fileOperationDescription)
                {
                    return;
                }

                _fileOperationDescription = value;
                NotifyOfPropertyChange(() => FileOperationDescription);
            }
        }
        [NotNull]
        public ObservableCollection<int> FontSizes
        {
            get { return _fontSizes; }
            private set
            {
                if (Equals(value, _fontSizes))
                {
                    return;
                }

                _fontSizes = value;
                NotifyOfPropertyChange(() => FontSizes);
            }
        }

        [CanBeNull]
        public FileExtensionNameItem CurrentSelectedItem
        {
            get { return _currentSelectedItem; }
            set
            {
                if (ReferenceEquals(value, _currentSelectedItem))
                {
                    return;
                }

                _currentSelectedItem = value;
                // Caliburn.Micro uses CanDelete as the guard for the Delete action, so Delete is
                // enabled only while an extension entry is selected.
                CanDelete = CurrentSelectedItem != null;
                NotifyOfPropertyChange(() => CurrentSelectedItem);
            }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            private set
            {
                if (value == _canDelete)
                {
                    return;
                }

                _canDelete = value;
                NotifyOfPropertyChange(() => CanDelete);
            }
        }

        [NotNull]
        public SmartAddressViewModel OutputAddressView
        {
            get { return _outputAddressView; }
            private set
            {
                if (ReferenceEquals(value, _outputAddressView))
                {
                    return;
                }

                _outputAddressView = value;
                NotifyOfPropertyChange(() => OutputAddressView);
            }
        }
        #endregion

        #region Construction

        public FileBrowserNormalViewModel([NotNull] FileBrowserNormalInfo normalInfo)
            : this(normalInfo, IoC.Resolve<IStringParser>(), IoC.Resolve<IMessageService>())
        {
        }

        public FileBrowserNormalViewModel([NotNull] FileBrowserNormalInfo normalInfo, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("provider");
            }
            _stringParser = stringParser;
            _messageService = messageService;
            DisplayName = stringParser.Parse("${res:FileBrowserPart.NormalInfo.TagName}");
            if (normalInfo == null)
            {
                throw new ArgumentNullException("normalInfo");
            }
            Model = normalInfo;

            // Preselects the first extension entry when any exist, which also enables Delete; an
            // empty list leaves nothing selected.
            if (Model.ExtensionNameCollection.Count > 0)
            {
                CurrentSelectedItem = Model.ExtensionNameCollection[0];
            }

            // Runs the font-size normalization without the confirmation prompt used by
            // OnFontTypeChanged, so loading an existing vector-font model does not ask the user.
            Initialize();
        }
        #endregion

        #region 基类重写方法
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // A new address editor is resolved on each initialization and is activated as a child
            // whether or not the model uses an output address.
            OutputAddressView = IoC.Resolve<SmartAddressViewModel>();
            OutputAddressView.IsDataTypeVisibility = false;
            // Loading the address needs the current project's device and label services; with no
            // open project, no address model is loaded here.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (Model.IsOutputAddress && services != null)
            {
                // Data-type selection is hidden on both the stored address and its editor before
                // the address is loaded with DataTypeCase.FullData.
                Model.OutputAddress.IsDataTypeVisibility = false;
                OutputAddressView.Model = IoC.Resolve<NewAddressInfo>()
                    .Load(Model.OutputAddress, services.DeviceService, services.AddressLabelService, DataTypeCase.FullData, false, true);
            }
            ActivateItem(OutputAddressView);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Only a real close detaches the model handler; a deactivation without close keeps it
            // attached.
            if (close)
            {
                Detach();
            }
        }

        /// <summary>
        /// The handler is attached on each view load; any earlier attachment is removed first so
        /// it is attached only once.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            Detach();
            Attach();
        }
        #endregion

        public void Attach()
        {
            Model.PropertyChanged += Model_PropertyChanged;
        }

        public void Detach()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All model changes are ignored while no project is open, including font-type changes.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
            {
                return;
            }

            // An empty property name means that every property may have changed, so it takes the
            // font-type path. That path returns, so the address reload below runs only for the two
            // address property names.
            if (e.PropertyName == string.Empty || e.PropertyName == "FontType")
            {
                OnFontTypeChanged();
                return;
            }
            if (e.PropertyName == string.Empty || e.PropertyName == FileBrowserNormalInfo.IsOutputAddressProperty.Name || e.PropertyName == FileBrowserNormalInfo.OutputAddressProperty.Name)
            {
                // Turning the output address off leaves the previous editor model in place; only
                // enabling it or changing the address reloads it.
                if (Model.IsOutputAddress)
                {
                    Model.OutputAddress.IsDataTypeVisibility = false;
                    OutputAddressView.Model = IoC.Resolve<NewAddressInfo>()
                        .Load(Model.OutputAddress, services.DeviceService, services.AddressLabelService, DataTypeCase.FullData, false, true);
                }
            }
        }

        private void Initialize()
        {
            switch (Model.FontType)
            {
                case FileBrowserFontType.BitmapFont:
                    FontSizes = BitmapFontSizeCollection;
                    _defaultValue = 16;
                    break;
                case FileBrowserFontType.VectorFont:
                    FontSizes = VectorFontSizeCollection;
                    _defaultValue = 24;
                    break;
            }
            // FirstOrDefault yields 0 when the model's size is not in the list, and no list
            // contains 0, so 0 means no match. Example: a bitmap font with size 20 finds no match
            // among 16 and 24 and is reset to 16; a vector font with size 20 keeps 20.
            var fontSize = FontSizes.Where(p => p == Model.FontSize).FirstOrDefault();
            Model.FontSize = fontSize == 0 ? _defaultValue : fontSize;
        }

        private void OnFontTypeChanged()
        {
            switch (Model.FontType)
            {
                case FileBrowserFontType.BitmapFont:
                    FontSizes = BitmapFontSizeCollection;
                    _defaultValue = 16;
                    break;
                case FileBrowserFontType.VectorFont:
                    // Switching to vector font needs the user's confirmation. On Cancel the model
                    // is set back to bitmap font, while FontSizes and the default keep their
                    // previous values for the size check below.
                    if (_messageService.Show(_stringParser.Parse("${res:FileBrowser.View.VectorFont.HintContent}"), _stringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        FontSizes = VectorFontSizeCollection;
                        _defaultValue = 24;
                    }
                    else
                    {
                        Model.FontType = FileBrowserFontType.BitmapFont;
                    }
                    break;
            }
            var fontSize = FontSizes.Where(p => p == Model.FontSize).FirstOrDefault();
            Model.FontSize = fontSize == 0 ? _defaultValue : fontSize;
        }

        public void Add()
        {
            Model.ExtensionNameCollection.AddFileExtensionNameItem();
            // The new entry is appended at the end, so the last item is selected, which also
            // enables Delete.
            CurrentSelectedItem = Model.ExtensionNameCollection[Model.ExtensionNameCollection.Count() - 1];
        }

        public void Delete()
        {
            Model.ExtensionNameCollection.Remove(CurrentSelectedItem);
            // After removal the last remaining entry is selected; when the list becomes empty the
            // selection is cleared and Delete is disabled.
            CurrentSelectedItem = Model.ExtensionNameCollection.Any() ? Model.ExtensionNameCollection[Model.ExtensionNameCollection.Count() - 1] : null;
        }

        public override object GetView(object context = null)
        {
            // A new view instance is created on each call, whatever the context.
            return new FileBrowserNormalView();
        }

        public string HelpContextKey
        {
            get { return "FileBrowser"; }
        }
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Consumes one frame from the context. The output address frame passes the rest of the
            // context on to the address editor, while the file operation address frame and any
            // other frame complete at once with no further work here.
            var outputAddressFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (outputAddressFrame == FileBrowserLocationTable.OutputAddress)
            {
                return OutputAddressView.Locate(locatingContext, token, errorCallback);
            }

            if (outputAddressFrame == FileBrowserLocationTable.FileOperationAddress)
            {
                return TaskExtensions.FromResult();
            }

            return TaskExtensions.FromResult();
        }
    }
}
