/*
 * Builds the read-only gallery view of a pie chart: a background picture from the graph library,
 * plus display texts for the chart title and for each channel in the current language. The
 * constructor stores its services and creates a PieChartTextRefresher tied to this instance and
 * the model's graph property. It then fills the gallery and texts before binding. RefreshText
 * rebuilds the whole text list from the model on each call. Dispose releases the refresher before
 * running the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Status;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;


namespace PieChartViewModels
{
    class PieChartTextsGalleryViewModel : ReadonlyTextsGalleryViewModel<PieChart, PieChartInfo>
    {
        private readonly GraphLibInfo LibGallery;
        private readonly ILanguageConfigurationService LanguageConfigurationService;
        private readonly IReadonlyTextLibraryService TextLibrary;
        private readonly ILanguageService LanguageService;
        /// <summary>
        /// Kept only so Dispose can release the refresher created in the constructor.
        /// </summary>
        private readonly TextRefresher cancelTextRefresher;

        public PieChartTextsGalleryViewModel(PieChart view, PieChartInfo model, GraphLibInfo graphLib,
            ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService,
            ILanguageService languageService)
            : base(view, model)
        {
            LibGallery = graphLib;
            LanguageConfigurationService = languageConfigurationService;
            TextLibrary = textLibraryService;
            LanguageService = languageService;

            var refresher = new PieChartTextRefresher(languageService);
            refresher.Initialize(this, model.GraphProperty, languageConfigurationService, textLibraryService);
            cancelTextRefresher = refresher;

            // RefreshText reads the service fields assigned above, so these calls must follow
            // them. Bind runs last, after Gallery and Texts exist.
            InitializeGraphProperty();
            RefreshText();
            RefreshSize();
            Bind();
        }

        public CombindedStaticPictureSource Source { get; private set; }

        protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.PieChartStyleKey;
        }

        public void InitializeGraphProperty()
        {
            // The background picture takes its image and status ids from the model. It is passed
            // NeverChangedStatusNotifier.FixedStatus0 rather than a live status source.
            var background = GraphPropertyInfo.CreateAsChild();

            background.Id = Model.BackgroundAndBorder.ImageId;
            background.StatusIndex = Model.BackgroundAndBorder.StatusId;
            background.UseGraph = true;

            Gallery = new GraphPropertyGalleryInfo(background, LibGallery, NeverChangedStatusNotifier.FixedStatus0, false);
        }

        public override void RefreshText()
        {
            int currentLanguageId = LanguageService.CurrentLanguageId;
            // Language ids are treated as 1-based here. With 3 configurations, id 3 passes and id
            // 4 clears Texts and returns. Ids of zero or below are not rejected by this check.
            if (currentLanguageId > LanguageConfigurationService.Configurations.Count)
            {
                Texts = null;
                return;
            }

            // A language-independent chart always reads language 1, whatever the current language
            // is.
            if (Model.GraphProperty.IsLanguageIndependent)
            {
                currentLanguageId = 1;
            }

            var texts = new List<IReadonlyText>();
            // Texts is assigned the list before it is filled, so Texts and the local list are the
            // same object.
            Texts = texts;

            // Stays null when the model has no title texts or an empty set, so the adapter
            // receives null instead of an empty dictionary.
            Dictionary<int, string> TitlNames = null;

            if (Model.GraphProperty.TitleText != null && Model.GraphProperty.TitleText.Count > 0)
            {
                TitlNames = new Dictionary<int, string>();
                foreach (var tn in Model.GraphProperty.TitleText)
                {
                    TitlNames.Add(tn.Key, tn.Value);
                }
            }

            // The title always comes first and uses channel id 0. Channels follow in collection
            // order, so three channels give four texts.
            texts.Add(EffectiveTextManager.GetReadonlyText(new PieChartWritableTextModelAdapter(Model.GraphProperty.TitleTextUsingType, null,
                Model.GraphProperty.TitleTextLibId, 0, TitlNames), currentLanguageId,
                    LanguageConfigurationService, TextLibrary));

            // AddRange enumerates the Select at once, so every channel is read during this call
            // with the language id chosen above.
            texts.AddRange(Model.GraphProperty.ChannelCollection.Select(t =>
            {
                Dictionary<int, string> channelName = null;

                if (t.ChannelText != null && t.ChannelText.Count > 0)
                {
                    channelName = new Dictionary<int, string>();
                    foreach (var channel in t.ChannelText)
                    {
                        channelName.Add(channel.Key, channel.Value);
                    }
                }
                return EffectiveTextManager.GetReadonlyText(new PieChartWritableTextModelAdapter(Model.GraphProperty.ChannelTextUsingType, null,
                    Model.GraphProperty.ChannelTextLibId, t.ChannelId,
                    channelName), currentLanguageId,
                        LanguageConfigurationService, TextLibrary);
            }));
        }

        /// <summary>
        /// Left empty, so the constructor's RefreshSize call has no effect for this chart.
        /// </summary>
        public override void RefreshSize()
        {
        }

        public override void Dispose()
        {
            // The refresher is disposed before base.Dispose runs.
            cancelTextRefresher.Dispose();
            base.Dispose();
        }
    }
}
