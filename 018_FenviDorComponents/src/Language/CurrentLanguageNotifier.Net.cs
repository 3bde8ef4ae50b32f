/*
 * Exposes the language service's current language id as a bindable LanguageId property and raises
 * a LanguageId change notification whenever the service's CurrentLanguageId changes. The static
 * constructor registers that reaction once for the type. Each instance takes the service from the
 * caller or, with the parameterless constructor, from the IoC container.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Language {
    public class CurrentLanguageNotifier : ReactiveObject, INotifyLanguageChanged {
        private ILanguageService _languageService;

        #region Properties

        [NotNull]
        public ILanguageService LanguageService {
            get { return _languageService; }
            private set {
                if (value == _languageService) {
                    return;
                }
                _languageService = value;
                OnPropertyChanged(() => LanguageService);
            }
        }

        public int LanguageId {
            get { return LanguageService.CurrentLanguageId; }
        }

        #endregion

        static CurrentLanguageNotifier() {
            Register<CurrentLanguageNotifier>().Call(t => {
                // LanguageId has no setter, so its change notification has to be raised here by
                // hand.
                t.OnPropertyChanged(() => t.LanguageId);
            }).OnChanged(t => t.LanguageService.CurrentLanguageId);
        }

        public CurrentLanguageNotifier()
            : this(IoC.Resolve<ILanguageService>()) {
        }

        public CurrentLanguageNotifier([NotNull]ILanguageService languageService) {
            if (languageService == null) throw new ArgumentNullException("languageService");

            LanguageService = languageService;
        }
    }
}
