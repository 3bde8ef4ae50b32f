/*
 * Dialog view model that edits a LocalizedTextsInfo model inside a transaction. OnInitialize
 * creates a language selector and a text library selector from the current project's services,
 * subscribes to their change events and then begins the transaction. OnDeactivate on close commits
 * the transaction if Ok was called; otherwise it disposes it and reloads the model to drop the
 * edits. The library id flows both ways: selector to model in the event handler, model to selector
 * in ModelOnPropertyChanged, each guarded by an inequality check so they do not loop.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Properties;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using Reversible;

namespace FenviDor.Hmi.Components.Common.LocalizedLanguage
{
    public sealed class LocalizedTextsViewModel : ConductorWithModel<object,LocalizedTextsInfo>.Collection.AllActive,ILocator
    {
        #region Fields

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Begun in OnInitialize and ended in OnDeactivate on close; _dialogResult decides between
        /// commit and dispose.
        /// </summary>
        private Transaction _transaction;
        private bool _dialogResult;
        private LanguageSelectorViewModel _languageSelectorView;
        private TextLibrarySelectorViewModel _textLibrarySelectorView;
        /// <summary>
        /// Single-item collection containing Model, set in OnInitialize.
        /// </summary>
        private ObservableCollection<LocalizedTextsInfo> _fakeLocalizedTexts;

        #endregion

        #region Properties

        public LanguageSelectorViewModel LanguageSelectorView
        {
            get { return _languageSelectorView; }
            private set
            {
                if (value == _languageSelectorView)
                    return;
                _languageSelectorView = value;
                NotifyOfPropertyChange(() => LanguageSelectorView);
            }
        }

        public TextLibrarySelectorViewModel TextLibrarySelectorView
        {
            get { return _textLibrarySelectorView; }
            private set
            {
                if (value == _textLibrarySelectorView)
                    return;
                _textLibrarySelectorView = value;
                NotifyOfPropertyChange(() => TextLibrarySelectorView);
            }
        }

        public ObservableCollection<LocalizedTextsInfo> FakeLocalizedTexts
        {
            get { return _fakeLocalizedTexts; }
            set
            {
                if (value == _fakeLocalizedTexts)
                    return;
                _fakeLocalizedTexts = value;
                NotifyOfPropertyChange(()=>FakeLocalizedTexts);
            }
        }
        #endregion

        public LocalizedTextsViewModel([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            // The display name is a resource key resolved through StringParser's ${res:...}
            // syntax.
            DisplayName = StringParser.Parse("${res:" + nameof(Resources.LocalizedTexts_TextSettings) + "}");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // OnInitialize expects a current project and a set Model, since both are dereferenced
            // below without checks.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            LanguageSelectorView = _resolver.Resolve<LanguageSelectorViewModel>();
            LanguageSelectorView.LanguageConfigurationService = services.LanguageConfigurationService;
            // The selector starts on the project's HMI default language, not on
            // Model.CurrentLanguage; it is set before subscribing, so the model changes only when
            // another language is picked.
            LanguageSelectorView.SelectedLanguageId = services.LanguageConfigurationService.HmiDefaultLanguageId;
            LanguageSelectorView.SelectedLanguageIdChanged += LanguageSelectorView_SelectedLanguageIdChanged;
            Items.Add(LanguageSelectorView);

            TextLibrarySelectorView = _resolver.Resolve<TextLibrarySelectorViewModel>();
            TextLibrarySelectorView.TextLibraryService = services.TextLibraryService;
            // Set from the model before subscribing, so the initial value is not echoed back into
            // the model.
            TextLibrarySelectorView.SelectedItemId = Model.LocalizedTextLibId;
            TextLibrarySelectorView.SelectedItemIdChanged += TextLibrarySelectorView_SelectedItemIdChanged;
            Items.Add(TextLibrarySelectorView);

            FakeLocalizedTexts = new ObservableCollection<LocalizedTextsInfo> {Model};
            // Begun after both selectors are wired, so only edits made through the dialog fall
            // inside it.
            _transaction = Transaction.Begin("Begin Edit Localized Texts...");
        }

        public void Ok()
        {
            // Only marks acceptance and closes; the commit itself happens in OnDeactivate.
            _dialogResult = true;
            TryClose(_dialogResult);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                // Handlers are detached on close so the selectors no longer write into the model.
                LanguageSelectorView.SelectedLanguageIdChanged -= LanguageSelectorView_SelectedLanguageIdChanged;
                TextLibrarySelectorView.SelectedItemIdChanged -= TextLibrarySelectorView_SelectedItemIdChanged;
                
                if (_dialogResult)
                {
                    _transaction.Commit();
                }
                else
                {
                    // Cancel path: the transaction is disposed without commit, and Reload sets the
                    // model's properties back from its stored Data.
                    _transaction.Dispose();
                    Model?.Reload();
                }
                // Reset so that a reopened dialog again defaults to cancel unless Ok is called.
                _dialogResult = false;
            }
        }
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == LocalizedTextsInfo.LocalizedTextLibIdProperty.Name)
            {
                // Pushes model-side changes of the library id, such as those made by
                // TextUsingTypeRule, to the selector; equal values are skipped.
                if (TextLibrarySelectorView.SelectedItemId != Model.LocalizedTextLibId)
                {
                    TextLibrarySelectorView.SelectedItemId = Model.LocalizedTextLibId;
                }
            }
        }

        #region Event Handling Methods

        //当语言改变时
        private void LanguageSelectorView_SelectedLanguageIdChanged(object sender, SelectedLanguageIdChangedEventArgs e)
        {
            Model.CurrentLanguage = e.LanguageId;
        }

        /// <summary>
        /// 文本库选择改变时。
        /// </summary>
        private void TextLibrarySelectorView_SelectedItemIdChanged(object sender, TextLibItemSelectedChangedEventArgs e)
        {
            // A non-empty id that differs from the model's is written to the model; an empty or
            // null selection is refused by setting the selector back to the model's id.
            if (e.SelectedId != Guid.Empty && e.SelectedId!=null)
            {
                if (Model.LocalizedTextLibId != e.SelectedId)
                {
                    Model.LocalizedTextLibId = e.SelectedId;
                }
            }
            else if (e.SelectedId == Guid.Empty || e.SelectedId==null)
            {
                TextLibrarySelectorView.SelectedItemId = Model.LocalizedTextLibId;
            }
        }

        #endregion

        #region ILocator Implementation

        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            // Locating is handed to LocatingHelper with this view model as target, once its view
            // is attached.
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }

        #endregion
    }
}
