/*
 * Holds the list of selectable languages and the current language id for a Caliburn.Micro screen.
 * Changes to the id are reported both through a dedicated event and through property-change
 * notification. The list comes from LanguageConfigurationService when the screen is initialized,
 * and opening the configuration is also handed to that service, so the service must be assigned
 * before the screen is activated.
 */
using ContinuousLinq;
using System;

namespace FenviDor.Hmi.Configurations.Language
{
    public class LanguageSelectorViewModel : Caliburn.Micro.Screen
    {
        public event EventHandler<SelectedLanguageIdChangedEventArgs> SelectedLanguageIdChanged;

        #region 属性
        /// <summary>
        /// Filled once in OnInitialize; the reference check skips notification when the same
        /// collection is assigned again.
        /// </summary>
        private ReadOnlyContinuousCollection<LanguageItem> _languages;
        public ReadOnlyContinuousCollection<LanguageItem> Languages
        {
            get { return _languages; }
            private set
            {
                if (ReferenceEquals(value, _languages))
                {
                    return;
                }
                _languages = value;
                NotifyOfPropertyChange(() => Languages);
            }
        }

        /// <summary>
        /// Starts at 1, so assigning 1 before any other value raises neither the event nor a
        /// notification.
        /// </summary>
        private int _selectedLanguageId = 1;
        public int SelectedLanguageId
        {
            get { return _selectedLanguageId; }
            set
            {
                if (value == _selectedLanguageId)
                {
                    return;
                }
                _selectedLanguageId = value;
                // Subscribers to SelectedLanguageIdChanged are told before property-change
                // listeners.
                OnSelectedLanguageIdChanged(new SelectedLanguageIdChangedEventArgs(value));
                NotifyOfPropertyChange(() => SelectedLanguageId);
            }
        }

        public ILanguageConfigurationService LanguageConfigurationService { get; set; }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Languages = LanguageConfigurationService.GetLanguageItems();
        }

        private void OnSelectedLanguageIdChanged(SelectedLanguageIdChangedEventArgs e)
        {
            if (SelectedLanguageIdChanged != null)
                SelectedLanguageIdChanged(this, e);
        }

        public void OpenConfig()
        {
            LanguageConfigurationService.OpenConfiguration();
        }
    }
}
