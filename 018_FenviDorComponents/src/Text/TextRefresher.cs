/*
 * Base class that asks a text-refreshable target to redraw its text or recompute its size when the
 * language, the language configuration, the text library or, optionally, the current status
 * changes. Construction stores only the language and status services. A derived class must call
 * Initialize to supply the target and the two configuration services and to subscribe the
 * handlers, and Dispose removes those same subscriptions. The handlers are virtual, so a derived
 * class can change which refresh an event triggers.
 */
using Torvoto.Annotations;
namespace FenviDor.Components.Text
{
    using System;

    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.TextLibrary;

    public abstract class TextRefresher : IDisposable
    {
        private ITextRefreshable _textRefreshable;

        private readonly ILanguageService _languageService;

        private readonly IStatusService _statusService;
        
        private ILanguageConfigurationService _languageConfigurationService;

        private ITextLibraryService _textLibraryService;

        protected TextRefresher([NotNull] ILanguageService languageService,
                                [CanBeNull] IStatusService statusService = null)
        {
            if(languageService == null)
            {
                throw new ArgumentNullException("languageService");
            }

            this._languageService = languageService;
            this._statusService = statusService;
        }

        /// <summary>
        /// Must run before Dispose and before any event arrives, since the handlers and Dispose use
        /// the fields set here; each call adds another handler to every event, while Dispose
        /// removes one.
        /// </summary>
        protected void Initialize([NotNull] ITextRefreshable textRefreshable,
                                  [NotNull] ILanguageConfigurationService languageConfigurationService,
                                  [NotNull] ITextLibraryService textLibraryService)
        {
            if(textRefreshable == null)
            {
                throw new ArgumentNullException("textRefreshable");
            }
            if(languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }
            if(textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }

            this._textRefreshable = textRefreshable;
            this._languageConfigurationService = languageConfigurationService;
            this._textLibraryService = textLibraryService;

            this._languageService.CurrentLanguageChanged += this.LanguageServiceCurrentLanguageChanged;
            languageConfigurationService.ConfigurationsChanged += this.LanguageConfigurationServiceConfigurationsChanged;
            this._textLibraryService.ConfigurationsChanged += this.TextLibraryServiceConfigurationsChanged;

            if(this._statusService != null)
            {
                this._statusService.CurrentStatusChanged += this.StatusServiceCurrentStatusChanged;
            }
        }

        protected virtual void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Configuration changes run both refreshes, text first; a plain language switch or a
            // status change below refreshes only the text.
            this.RefreshText();
            this.RefreshSize();
        }

        protected virtual void LanguageConfigurationServiceConfigurationsChanged(object sender, EventArgs e)
        {
            this.RefreshText();
            this.RefreshSize();
        }

        protected virtual void LanguageServiceCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.RefreshText();
        }

        protected virtual void StatusServiceCurrentStatusChanged(object sender, StatusChangedEventArgs e)
        {
            this.RefreshText();
        }

        protected void RefreshText()
        {
            this._textRefreshable.RefreshText();
        }

        protected void RefreshSize()
        {
            this._textRefreshable.RefreshSize();
        }

        /// <summary>
        /// Detaches every handler Initialize attached, so the services no longer reference this
        /// instance through their events.
        /// </summary>
        public void Dispose()
        {
            this._languageService.CurrentLanguageChanged -= this.LanguageServiceCurrentLanguageChanged;
            this._languageConfigurationService.ConfigurationsChanged -= this.LanguageConfigurationServiceConfigurationsChanged;
            this._textLibraryService.ConfigurationsChanged -= this.TextLibraryServiceConfigurationsChanged;

            if(this._statusService != null)
            {
                this._statusService.CurrentStatusChanged -= this.StatusServiceCurrentStatusChanged;
            }
        }
    }
}
