/*
 * Binds a single-selector shape to its model and supplies one read-only text per selector state
 * for the current language. The constructor stores the language and text library services. It sets
 * up a gallery for the background picture with a fixed status, and creates a text refresher tied
 * to this view model. It then computes the texts and size limits before calling Bind. RefreshText
 * and RefreshSize both read the same configuration and text library services. Dispose releases the
 * refresher before the base class.
 */
using System;
using System.Linq;
using System.Windows;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
  public sealed class SingleSelectorViewModel : ReadonlyTextsGalleryViewModel<SingleSelector, SingleSelectorInfo>
  {
    private readonly ILanguageConfigurationService languageConfigurationService;
    private readonly ITextLibraryService textLibraryService;
    private readonly ILanguageService languageService;
    private readonly SingleSelectorTextRefresher textRefresher;

    public SingleSelectorViewModel(SingleSelector view, SingleSelectorInfo model, FenviDor.HMI.GraphLibInfo graphLibInfo,
      ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService,
      ILanguageService languageService)
      : base(view, model)
    {
      this.languageConfigurationService = languageConfigurationService;
      this.textLibraryService = textLibraryService;
      this.languageService = languageService;

      // The background picture is drawn in its own chosen state.
      Gallery = new GraphPropertyGalleryInfo(model.GraphProperty, graphLibInfo,
        FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);

      textRefresher = new SingleSelectorTextRefresher(languageService);
      // Initialize is given this view model and the model's settings, so the refresher must exist
      // before the first RefreshText below.
      textRefresher.Initialize(this, model.SettingInfo, languageConfigurationService, textLibraryService);

      // Texts and SizeLimt are filled before Bind is called.
      RefreshText();
      RefreshSize();
      Bind();
    }

    protected override ComponentResourceKey GetComponentResourceKey()
    {
      return BinderResources.SingleSelectorStyleKey;
    }

    public override void RefreshText()
    {
      var currentLanguageId = languageService.CurrentLanguageId;
      // Language ids are treated as 1-based against the configured count: with 3 configurations,
      // id 3 passes, while id 4 sets Texts to null and skips building any texts.
      if (currentLanguageId > languageConfigurationService.Configurations.Count)
      {
        Texts = null;
        return;
      }

      // Language-independent selectors always read the texts of language 1, whatever language is
      // current.
      if (Model.SettingInfo.IsLanguageIndependent)
        currentLanguageId = 1;

      // Produces one text per state, in the order of SingleSelectorStateInfos; each adapter pairs
      // the shared settings with one state's Id.
      Texts =
        Model.SettingInfo.SingleSelectorStateInfos.Select(
          (t) =>
            EffectiveTextManager.GetReadonlyText(
              new SingleSelectorWritableTextModelAdapter(Model.SettingInfo, t.Id), currentLanguageId,
              languageConfigurationService, textLibraryService)).ToList();
    }

    public override void RefreshSize()
    {
      SizeLimt = ComponentSizeLimtFactory.CreateForSingleSelector(Model, languageConfigurationService, textLibraryService);
    }

    public override void Dispose()
    {
      textRefresher.Dispose();
      base.Dispose();
    }
  }
}
