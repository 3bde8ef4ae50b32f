/*
 * Wraps a LanguageConfigInfo and exposes its languages through ContinuousLinq views that follow
 * later changes to the underlying list. Only entries with SN above zero appear in the views. The
 * keyed Languages collection is built over the observable view. AddItem appends a language under
 * the next free SN and saves at once. ConfigurationsChanged is raised only when
 * OnConfigurationsChanged is called.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Globalization;

    using ContinuousLinq;
    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models;
    using FenviDor.Models.HMI;

    using IdentifierConstraint = FenviDor.Hmi.IdentifierConstraint;

    public class LanguageConfigurationService : ILanguageConfigurationService, IReadonlyLanguageConfigService
    {
        #region Fields
        private readonly LanguageConfigInfo _languageConfigInfo;
        #endregion

        #region Constructors and Destructors

        public LanguageConfigurationService([NotNull] LanguageConfigInfo languageConfigInfo)

        {
            if (languageConfigInfo == null)
            {
                throw new ArgumentNullException(nameof(languageConfigInfo));
            }

            this._languageConfigInfo = languageConfigInfo;
            var languageInfos = this._languageConfigInfo.LanguageInfos;
            // Configurations is ordered by SN; ObservableConfigurations below keeps the list
            // order.
            this.Configurations = languageInfos.OrderBy(t => t.SN).Where(t => t.SN > 0).Select(t => t as ILanguageConfigItem);
            this.ObservableConfigurations = languageInfos.Where(t => t.SN > 0).Select(t => t as IObservableLanguageConfigItem);
            // Lookups by an unknown id use the given message; ids are first checked by the
            // language identifier constraint.
            this.Languages =
                new KeyBasedShadowCollection<int, IReadonlyLanguageConfigItem>(
                    this.ObservableConfigurations,
                    item => item.Id,
                    IdentifierConstraint.Language.CheckIdArgument,
                    i => $"Can not find language of id:{i.ToString(CultureInfo.InvariantCulture)}"); //存储观察变化然后通知外部
            // Captured once here, so a later change to the default language is not reflected.
            this.HmiDefaultLanguageId = languageConfigInfo.DefaultLanguageInfoSN;
        }
        #endregion

        #region Public Properties

        public ReadOnlyContinuousCollection<ILanguageConfigItem> Configurations { get; }

        public ReadOnlyContinuousCollection<IObservableLanguageConfigItem> ObservableConfigurations { get; }

        public IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem> Languages { get; }
        #endregion

        #region Public Methods and Operators

        public ReadOnlyContinuousCollection<LanguageItem> GetLanguageItems()
        {
            return
                this.ObservableConfigurations.Select(t => new LanguageItem(t.Id, t.Culture));
        }

        public int AddItem(CultureInfo culture = null, IReadonlyFont font = null)
        {
            var languageConfigInfo = this._languageConfigInfo;
            // Without arguments, the new language uses culture 1033 and the default font. A font
            // that is not already a FontInfo is wrapped as a child FontInfo.
            culture = culture ?? new CultureInfo(1033);
            font = font ?? FontModel.Default();
            var fontInfo = font as FontInfo ?? FontInfo.CreateAsChild(font);
            // The id is one above the largest existing id, so it never repeats an existing
            // one.
            var languageInfoId = 1;
            // Example: SNs 1 and 3 give 4; an empty list gives 1.
            foreach (var info in languageConfigInfo.LanguageInfos)
            {
                if (info.SN >= languageInfoId)
                {
                    languageInfoId = info.SN + 1;
                }
            }
            languageConfigInfo.LanguageInfos.Add(LanguageInfo.GetLanguageInfo(languageInfoId, culture, fontInfo));
            // The configuration is saved on every add, and ConfigurationsChanged is not raised
            // here.
            languageConfigInfo.Save();

            return languageInfoId;
        }

        public void OpenConfiguration()
        {
            HMIConfigService.OpenHMIConfigurationView(HMIConfigFactory.LanguageConfig.Id);
        }
        #endregion

        #region Implicit Interface Implementation
        public int HmiDefaultLanguageId { get; }
        public event EventHandler ConfigurationsChanged;

        #endregion

        #region Methods

        public void OnConfigurationsChanged()
        {
            this.ConfigurationsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
