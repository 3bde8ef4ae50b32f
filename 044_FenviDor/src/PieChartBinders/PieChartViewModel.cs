/*
 * Supplies the design-time view of a pie chart: a gallery built from the model's background image
 * and status, and a list of read-only texts resolved for the current language. RefreshText
 * rebuilds that list each time it runs, with the title text first and then one text per channel in
 * channel order. Both kinds of text copy the model's per-key strings into a fresh dictionary and
 * pass it, with a text-library id and an item id, through EffectiveTextManager. Dispose releases
 * the text refresher before the base class.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using System.Linq;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Status;
using FenviDor.Components.Text;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Model;
using StaticPicturePart = FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;

namespace PieChartBinders
{
    class PieChartViewModel : ReadonlyTextsGalleryViewModel<PieChart, PieChartInfo>
    {
        /// <summary>
        /// Points the gallery at the background-and-border image, taking its image id and status
        /// index from the model and marking it to use a graph.
        /// </summary>
        public void ApplyGraphProperty()
        {
            var graphPropertyInfo = GraphPropertyInfo.CreateAsChild();
            graphPropertyInfo.Id = Model.BackgroundAndBorder.ImageId;
            graphPropertyInfo.StatusIndex = Model.BackgroundAndBorder.StatusId;
            graphPropertyInfo.UseGraph = true;

            Gallery = new GraphPropertyGalleryInfo(graphPropertyInfo,
                                                   currentGraphLibInfo,
                                                   NeverChangedStatusNotifier.FixedStatus0,
                                                   false);
        }

        readonly GraphLibInfo currentGraphLibInfo;
        readonly ILanguageConfigurationService currentLangConfigService;
        readonly IReadonlyTextLibraryService textLibraryService;
        readonly ILanguageService languageService;
        readonly TextRefresher textRefresher;

        public StaticPicturePart.CombindedStaticPictureSource Source { get; private set; }

        /// <summary>
        /// Gives the resource key under which the pie chart style is looked up.
        /// </summary>
        protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.PieChartStyleKey;
        }

        public override void RefreshText()
        {
            var currentLanguageId = languageService.CurrentLanguageId;
            // Language ids run from 1, so an id equal to the configuration count still passes;
            // with 3 configurations an id of 4 clears Texts and stops.
            if (currentLanguageId > currentLangConfigService.Configurations.Count)
            {
                Texts = null;
                return;
            }

            // Language-independent charts always resolve their texts in language 1, whatever
            // language is current.
            if (Model.GraphProperty.IsLanguageIndependent)
            {
                currentLanguageId = 1;
            }

            var texts = new List<IReadonlyText>();
            // Texts is set to the new list before it is filled, so it refers to that same list
            // once the title and channel texts are added below.
            Texts = texts;

            Dictionary<int, string> parentKeyValue = null;
            // A null or empty title map leaves parentKeyValue null rather than passing an empty
            // dictionary; Dictionary.Add throws if the source yields the same key twice.
            if (Model.GraphProperty.TitleText != null && Model.GraphProperty.TitleText.Count > 0)
            {
                parentKeyValue = new Dictionary<int, string>();
                foreach (var titleText in Model.GraphProperty.TitleText)
                {
                    parentKeyValue.Add(titleText.Key, titleText.Value);
                }
            }

            // The title text is resolved with item id 0, so it sits at index 0 ahead of the
            // channel texts.
            texts.Add(EffectiveTextManager.GetReadonlyText(new PieChartWritableTextModelAdapter(Model.GraphProperty.TitleTextUsingType, null,
                                                                                                Model.GraphProperty.TitleTextLibId, 0,
                                                                                                parentKeyValue),
                                                           currentLanguageId,
                                                           currentLangConfigService,
                                                           textLibraryService));

            // AddRange enumerates the lazy Select at once, adding one text per channel in
            // collection order, each resolved with its own ChannelId and the shared channel text
            // library id.
            texts.AddRange(Model.GraphProperty.ChannelCollection.Select(t =>
                                                                        {
                                                                            Dictionary<int, string> pierchartItemkeyValue = null;
                                                                            // As with the title, a missing or empty channel map
                                                                            // passes null instead of an empty dictionary.
                                                                            if (t.ChannelText != null && t.ChannelText.Count > 0)
                                                                            {
                                                                                pierchartItemkeyValue = new Dictionary<int, string>();
                                                                                foreach (var channelText in t.ChannelText)
                                                                                {
                                                                                    pierchartItemkeyValue.Add(channelText.Key, channelText.Value);
                                                                                }
                                                                            }

                                                                            return EffectiveTextManager.GetReadonlyText(new PieChartWritableTextModelAdapter(Model.GraphProperty.ChannelTextUsingType, null,
                                                                                                                                                             Model.GraphProperty.ChannelTextLibId, t.ChannelId,
                                                                                                                                                             pierchartItemkeyValue),
                                                                                                                        currentLanguageId,
                                                                                                                        currentLangConfigService,
                                                                                                                        textLibraryService);
                                                                        }));
        }

        /// <summary>
        /// The pie chart has no size to recalculate, so this override does nothing.
        /// </summary>
        public override void RefreshSize()
        {
        }

        public override void Dispose()
        {
            // The text refresher is disposed before base.Dispose runs.
            textRefresher.Dispose();
            base.Dispose();    
        }
    }
}
