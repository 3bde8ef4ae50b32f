/*
 * Exposes the static language service's current language as a bindable instance property and an
 * event. Writes go through the CurrentLanguageId setter, which changes the service and then
 * notifies. Changes made elsewhere arrive as weak events from CurrentLanguageChangedEventManager,
 * which the constructor subscribes to, and become the same property and event notifications. The
 * _internalSetting flag keeps a change started by the setter from being announced twice.
 */
using Torvoto.Model;
using FenviDor.Hmi.Configurations.Language;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.Project
{
    /// <summary>
    /// Wrapper of LanguageService.
    /// </summary>
    public class LanguageServiceWrapper : PropertyChangedBase, ILanguageService, INotifyPropertyChanged, IWeakEventListener
    {
        public LanguageServiceWrapper()
        {
            CurrentLanguageChangedEventManager.AddListener(this);
        }

        /// <summary>
        /// Id of the current language.
        /// </summary>
        public int CurrentLanguageId
        {
            get
            {
                return LanguageService.CurrentLanguage.SN;
            }

            set
            {
                if (value == CurrentLanguageId)
                {
                    return;
                }

                // Set around the service call so that, if the service reports the change back
                // during SetCurrentLanguageSn, ReceiveWeakEvent skips it and only the setter
                // notifies.
                _internalSetting = true;
                LanguageService.SetCurrentLanguageSn(value);
                _internalSetting = false;
                NotifyOfPropertyChange(() => CurrentLanguageId);
                OnCurrentLanguageChanged();
            }
        }

        public event EventHandler CurrentLanguageChanged;

        private void OnCurrentLanguageChanged()
        {
            var tmp = CurrentLanguageChanged;
            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CurrentLanguageChangedEventManager))
            {
                if (!_internalSetting)
                {
                    NotifyOfPropertyChange(() => CurrentLanguageId);
                    OnCurrentLanguageChanged();
                }

                return true;
            }

            return false;
        }

        private bool _internalSetting;
    }
}
