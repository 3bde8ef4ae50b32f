/*
 * View model for a read-only text gallery component driven by a tag: it shows the tag's text for
 * the current language and status, a size limit and a picture gallery. The constructor stores the
 * services, wraps the tag in one adapter shared by every later step, builds the gallery and a text
 * refresher, then computes text and size once and calls Bind. Dispose releases the refresher
 * before the base class.
 */
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using System.Linq;
using System.Windows;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using ComponentSizeLimtFactory = FenviDor.Components.Text.ComponentSizeLimtFactory;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public sealed class MoveViewModel : ReadonlyTextGalleryViewModel<Move, MoveInfo>
    {
        private readonly ILanguageConfigurationService _languageService;
        private readonly ITextLibraryService _textLibraryService;
        private readonly ILanguageService _currentLanguageService;
        private readonly IStatusService _currentStatusService;
        private readonly ITagPropertyModel _tagPropertyModel;
        private readonly TextRefresher _textRefresher;

        public MoveViewModel(Move view, MoveInfo model, FenviDor.HMI.GraphLibInfo graphLibInfo,
            ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService,
            ILanguageService languageService, IStatusService statusService)
            : base(view, model)
        {
            _languageService = languageConfigurationService;
            _textLibraryService = textLibraryService;
            _currentLanguageService = languageService;
            _currentStatusService = statusService;
            // This single adapter is used by the refresher, RefreshText and RefreshSize, so all
            // three read the same tag view.
            _tagPropertyModel = new TagPropertyInfoAdapter(model.Tag);

            // The picture follows the designer's current status, as the text does.
            Gallery = new GraphPropertyGalleryInfo(model.GraphProperty, graphLibInfo,
                new FenviDor.Components.Status.CurrentStatusNotifier(statusService), false);

            var textRefresher = new TagPropertyRefreshers.TagPropertyTextRefresher(languageService, statusService);
            textRefresher.InitializeWithTagProperty(this, _tagPropertyModel, languageConfigurationService, textLibraryService);
            // Kept only so Dispose can release it.
            _textRefresher = textRefresher;

            // Runs after every field above is assigned, since both refresh methods read the
            // services and the tag adapter; Bind comes last.
            RefreshText();
            RefreshSize();
            Bind();
        }


        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.MoveStyleKey;
        }

        public override void RefreshText()
        {
            int languageid = _currentLanguageService.CurrentLanguageId;

            // With 3 language configurations, id 3 passes and id 4 clears the text. This check
            // uses the real current language, so it applies even to language-independent tags.
            if (languageid > _languageService.Configurations.Count)
            {
                Text = null;
                return;
            }

            if (Model.Tag.IsLanguageIndependent)
            {
                // Language-independent tags always read their text from language 1.
                languageid = 1;
            }

            int currentStatusId = _currentStatusService.CurrentStatusId;

            // No status matching the current id, including an empty status list, clears the text
            // instead of reading it.
            if (Model.Tag.Statuses.All(t => t.Id != currentStatusId))
            {
                Text = null;
            }
            else
            {
                // The adapter is bound to the current status id, so the text comes from that
                // status only.
                Text = EffectiveTextManager.GetReadonlyText(
                    new TagWritableTextModelAdapter(_tagPropertyModel, currentStatusId),
                    languageid,
                    _languageService,
                    _textLibraryService);
            }
        }



        public override void RefreshSize()
        {
            // The size limit depends on the tag, its graphics animation and the text library, not
            // on the current language or status.
            SizeLimt = ComponentSizeLimtFactory.CreateForTag(_tagPropertyModel
            , _tagPropertyModel.GraphicsAnimation,
            _languageService,
            _textLibraryService);
        }


        public override void Dispose()
        {
            // The refresher is released before the base class tears down the rest.
            _textRefresher.Dispose();

            base.Dispose();

        }
    }
}
