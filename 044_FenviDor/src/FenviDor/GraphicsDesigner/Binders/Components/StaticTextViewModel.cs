/*
 * A designer view model for a static text shape that shows read-only text for the current
 * language, a gallery built from the model's text appearance, and minimum size limits. The
 * constructor stores the services, sets up a language refresher tied to this instance, then
 * refreshes the gallery, text and size in that order before binding. RefreshText writes the
 * resolved text back into the model's display name. Size limits are worked out from the same
 * normal info and services. Dispose releases the refresher before the base class.
 */
namespace FenviDor.GraphicsDesigner.Binders.Components
{
    using System.Linq.Expressions;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts;
    using FenviDor.Components.Status;
    using FenviDor.Components.Text;
    using Gallery;
    using Hmi.Configurations.Language;
    using Hmi.Models.Components.Graphicses.StaticText;
    using Hmi.Models.Components.Text;
    using Hmi.Models.Status;
    using Hmi.TextLibrary;

    /// <summary>
    /// 静态文本ViewModel
    /// </summary>
    public sealed class StaticTextViewModel : ReadonlyTextViewModel<GraphicsDesigner.Presentation.Shapes.StaticText, StaticTextInfo>
    {
        private readonly ILanguageService languageService;
        private readonly ILanguageConfigurationService languageConfigurationService;
        private readonly ITextLibraryService textLibraryService;

        /// <summary>
        /// Graph library info handed to each gallery that RefreshGallery creates.
        /// </summary>
        private readonly HMI.GraphLibInfo parent;

        private GalleryBase gallery;

        /// <summary>
        /// Owned by this view model and disposed in Dispose before the base class.
        /// </summary>
        private readonly StaticTextTextRefresher languageRefresher;

        public StaticTextViewModel(GraphicsDesigner.Presentation.Shapes.StaticText staticText, StaticTextInfo staticTextInfo,
            HMI.GraphLibInfo graphLibInfo, ILanguageConfigurationService languageConfigurationService,
            ITextLibraryService textLibraryService, ILanguageService languageService)
            : base(staticText, staticTextInfo)
        {
            this.languageService = languageService;
            this.languageConfigurationService = languageConfigurationService;
            this.textLibraryService = textLibraryService;
            this.parent = graphLibInfo;

            // The text follows the current language and the text library; a static text has no
            // states.
            this.languageRefresher = new StaticTextTextRefresher(languageService);
            this.languageRefresher.Initialize(this, staticTextInfo, languageConfigurationService, textLibraryService);

            // Bind runs last, so gallery, text and size already hold their first values when
            // binding starts.
            this.RefreshGallery();
            this.RefreshText();
            this.RefreshSize();
            this.Bind();
        }

        /// <inheritdoc/>
        public override void RefreshText()
        {
            var languageId = this.languageService.CurrentLanguageId;

            // Ids up to and including the configuration count pass. For example, with 3
            // configurations, id 4 clears Text and returns without touching the display name.
            if (languageId > this.languageConfigurationService.Configurations.Count)
            {
                this.Text = null;
                return;
            }

            if (this.Model.NormalInfo.IsLanguageIndependent)
            {
                // Language-independent text is always read as language 1, whatever language is
                // current.
                languageId = 1;
            }

            var textModel = new StaticTextWritableTextModelAdapter(this.Model.NormalInfo);

            this.Text = EffectiveTextManager.GetReadonlyText(
                textModel,
                languageId,
                this.languageConfigurationService, this.textLibraryService);

            // A null text sets the display name to an empty string.
            this.Model.SetDisplayNameByText(this.Text != null ? this.Text.Text : string.Empty);
        }

        /// <inheritdoc/>
        public override void RefreshSize()
        {
            this.SizeDefaultProperty();
        }

        /// <inheritdoc/>
        protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.StaticTextStyleKey;
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            this.languageRefresher.Dispose();
            base.Dispose();
        }

        /// <inheritdoc/>
        public void SizeDefaultProperty()
        {
            this.SizeLimt = ComponentSizeLimtFactory.CreateForStaticText(this.Model.NormalInfo, this.languageConfigurationService, this.textLibraryService);

            // Null when either the normal info or its animation is missing, otherwise the
            // animation's flag.
            var useAnimation = this.Model.NormalInfo != null && this.Model.NormalInfo.Animation != null ? (bool?)this.Model.NormalInfo.Animation.IsUsedAnimation : null;

            // Limits are applied when the flag is false or null. They are skipped only when
            // animation is explicitly used.
            if (useAnimation != true)
            {
                // The same minimums go to both the normal info's position and the model's own
                // position.
                this.Model.NormalInfo.Position.MinWidth = this.SizeLimt.MinWidth;
                this.Model.NormalInfo.Position.MinHeight = this.SizeLimt.MinHeight;
                this.Model.Position.MinWidth = this.SizeLimt.MinWidth;
                this.Model.Position.MinHeight = this.SizeLimt.MinHeight;
            }
        }

        /// <summary>
        /// 获取或设置画廊
        /// </summary>
        [CanBeNull]
        public GalleryBase Gallery
        {
            get
            {
                return this.gallery;
            }

            protected set
            {
                // Any previous gallery is disposed before the new value replaces it.
                if (this.gallery != null)
                {
                    this.gallery.Dispose();
                }

                this.gallery = value;
                NotifyOfPropertyChange(() => this.Gallery);
            }
        }

        /// <summary>
        /// 刷新画廊
        /// </summary>
        public void RefreshGallery()
        {
            FenviDor.Components.Parts.SwitchPart.GraphPropertyInfo grp = null;

            grp = FenviDor.Components.Parts.SwitchPart.GraphPropertyInfo.CreateAsChild();

            grp.Id = this.Model.TextAppearanceInfo.GraphId;
            grp.StatusIndex = this.Model.TextAppearanceInfo.StatusIndex;
            grp.UseGraph = true;

            // Each refresh builds a new gallery, so the setter disposes the old one. The status
            // notifier is fixed at status 0.
            Gallery = new GraphPropertyGalleryInfo(grp, parent, NeverChangedStatusNotifier.FixedStatus0, true);
        }
    }
}
