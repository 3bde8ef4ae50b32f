/*
 * Resolves the text and size limits that a switch component shows in the graphics designer, using
 * a tag property model together with the language, status and text library services. RefreshText
 * picks a language id and the current status, then asks EffectiveTextManager for read-only text.
 * It sets Text to null when the language id exceeds the configured count or when the tag has no
 * matching status. SetDefaultSize and RefreshSize build a size limit from the tag and its
 * animation, then copy its minimums onto the model's position. Dispose releases the text refresher
 * and the weak property-changed registrations before calling the base dispose.
 */
namespace FenviDor.GraphicsDesigner.Binders.Components
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using ContinuousLinq.WeakEvents;

    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Components.Text;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Components.Parts.Tag;
    using FenviDor.Hmi.Models.Components.Text;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.TextLibrary;

    #endregion

    public sealed class SwitchViewModel : ReadonlyTextGalleryViewModel<Switch, SwitchInfo>
    {
        /// <summary>
        /// The language configuration service.
        /// </summary>
        private readonly ILanguageConfigurationService languageConfigurationService;

        /// <summary>
        /// The text library service.
        /// </summary>
        private readonly ITextLibraryService textLibraryService;

        /// <summary>
        /// The language service.
        /// </summary>
        private readonly ILanguageService languageService;

        /// <summary>
        /// The status service.
        /// </summary>
        private readonly IStatusService statusService;

        /// <summary>
        /// The tag property model.
        /// </summary>
        private readonly ITagPropertyModel tagPropertyModel;

        /// <summary>
        /// Gets the component resource key.
        /// </summary>
        /// <returns>The <see cref="ComponentResourceKey"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.SwitchStyleKey;
        }

        /// <summary>
        /// Refreshes the Text of the view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RefreshText()
        {
            // The range check below runs before the language-independence override, so an
            // out-of-range current language clears the text even for language-independent tags.
            var languageId = this.languageService.CurrentLanguageId;

            // Ids equal to the configuration count still pass. With 3 configurations, id 3
            // continues and id 4 clears Text.
            if (languageId > this.languageConfigurationService.Configurations.Count)
            {
                this.Text = null;
                return;
            }

            if (this.Model.Tag.IsLanguageIndependent)
            {
                // Language-independent tags always read their text from language id 1, whatever
                // language is current.
                languageId = 1;
            }

            var currentStatusId = this.statusService.CurrentStatusId;

            // This also clears Text when the tag has no statuses at all, because no status can
            // match the current status id.
            if (this.Model.Tag.Statuses.All(t => t.Id != currentStatusId))
            {
                this.Text = null;
                return;
            }

            // The adapter binds the tag property model to the current status id, so the resolved
            // text belongs to that status and to the chosen language.
            this.Text = EffectiveTextManager.GetReadonlyText(
                            new TagWritableTextModelAdapter(this.tagPropertyModel, currentStatusId),
                            languageId,
                            this.languageConfigurationService,
                            this.textLibraryService);
        }

        /// <summary>
        /// Sets the default size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDefaultSize()
        {
            // The size limit depends on the tag's texts and its animation, so it is rebuilt here
            // rather than taken from the model.
            this.SizeLimt = ComponentSizeLimtFactory.CreateForTag(
                                    this.tagPropertyModel,
                                    GraphicsAnimationModel.ToAnimation(this.Model.Tag.Animation),
                                    this.languageConfigurationService,
                                    this.textLibraryService);

            // When both minimums come back as 10, the model's minimums drop to 1 and the size
            // limit is rebuilt from the model's position instead.
            if (this.SizeLimt.MinWidth == this.SizeLimt.MinHeight && this.SizeLimt.MinWidth == 10)
            {
                this.Model.DisplaySettings.Position.MinWidth = 1;
                this.Model.DisplaySettings.Position.MinHeight = 1;

                this.Model.DisplaySettings.Position.MinWidth = this.Model.DisplaySettings.Position.MinWidth < 1 ? 1 : this.Model.DisplaySettings.Position.MinWidth;
                this.Model.DisplaySettings.Position.MinHeight = this.Model.DisplaySettings.Position.MinHeight < 1 ? 1 : this.Model.DisplaySettings.Position.MinHeight;

                this.SizeLimt = ComponentSizeLimtFactory.DefaultSizeLimt(this.Model.DisplaySettings.Position);
                return;
            }

            // Otherwise the computed minimums become the model's minimums. The next two lines
            // raise any value below 1 to 1, so a minimum width of 0 becomes 1.
            this.Model.DisplaySettings.Position.MinWidth = this.SizeLimt.MinWidth;
            this.Model.DisplaySettings.Position.MinHeight = this.SizeLimt.MinHeight;
            this.Model.DisplaySettings.Position.MinWidth = this.Model.DisplaySettings.Position.MinWidth < 1 ? 1 : this.Model.DisplaySettings.Position.MinWidth;
            this.Model.DisplaySettings.Position.MinHeight = this.Model.DisplaySettings.Position.MinHeight < 1 ? 1 : this.Model.DisplaySettings.Position.MinHeight;
        }

        /// <summary>
        /// Refreshes the size limit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RefreshSize()
        {
            this.SizeLimt = ComponentSizeLimtFactory.CreateForTag(
                                    this.tagPropertyModel,
                                    GraphicsAnimationModel.ToAnimation(this.Model.Tag.Animation),
                                    this.languageConfigurationService,
                                    this.textLibraryService);

            // This follows the same 10-by-10 rule as SetDefaultSize, setting the model's minimums
            // to 1 and taking the size limit from the position.
            if (this.SizeLimt.MinWidth == this.SizeLimt.MinHeight && this.SizeLimt.MinWidth == 10)
            {
                this.Model.DisplaySettings.Position.MinWidth = 1;
                this.Model.DisplaySettings.Position.MinHeight = 1;

                this.SizeLimt = ComponentSizeLimtFactory.DefaultSizeLimt(this.Model.DisplaySettings.Position);
                return;
            }

            // Unlike in SetDefaultSize, the computed minimums are copied here without being raised
            // to at least 1.
            this.Model.DisplaySettings.Position.MinWidth = this.SizeLimt.MinWidth;
            this.Model.DisplaySettings.Position.MinHeight = this.SizeLimt.MinHeight;
        }

        /// <summary>
        /// Dispose the view model from refreshing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            // The text refresher is disposed first, so no text refresh starts while the tag state
            // sources are being unregistered.
            this.textRefresher.Dispose();

            // Each tag state info is removed from the weak property-changed manager. The cast
            // yields null for any entry that does not implement INotifyPropertyChanged.
            foreach (var infoTagState in this.tagPropertyModel.TagStateInfos)
            {
                WeakPropertyChangedEventManager.UnregisterSource(infoTagState as INotifyPropertyChanged);
            }

            // Clearing the reference lets the disposed refresher be collected. Any later use of
            // the field will find null.
            this.textRefresher = null;
            base.Dispose();
        }
    }
}
