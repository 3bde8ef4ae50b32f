/*
 * Refreshes a static-text graphic, passing text-library configuration changes to the base
 * TextRefresher only when the graphic's normal-state info uses UsingText. Initialize keeps the
 * info object and then runs the base setup. Each change event reads the stored info, so Initialize
 * has to run first.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class StaticTextTextRefresher : TextRefresher
    {
        private StaticTextInfo _StaticTextInfo;

        public void Initialize([NotNull] ITextRefreshable textRefreshable,
            [NotNull] StaticTextInfo staticTextInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService)
        {
            if (staticTextInfo == null)
                throw new ArgumentNullException("staticTextInfo");
            _StaticTextInfo = staticTextInfo;
            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Only NormalInfo is checked. A change is ignored whenever the normal state uses
            // another type.
            if (_StaticTextInfo.NormalInfo.UsingType == StaticTextUsingType.UsingText)
                base.TextLibraryServiceConfigurationsChanged(sender, e);
        }
    }
}
