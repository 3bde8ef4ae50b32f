/*
 * Builds the designer-side view model for a switch-change component. It shows a gallery picture
 * and a read-only text, both chosen by the current status. The constructor stores the language,
 * text-library and status services and builds the gallery from the model's graph property and
 * status notifier. It then creates a text refresher tied to this view model and computes text and
 * size once before calling Bind. RefreshText reads the same services each time it runs, and
 * Dispose releases the refresher before the base class.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Components.Text;


namespace FenviDor.GraphicsDesigner.Binders.Components
{
public sealed partial class SwitchChangeViewModel : ReadonlyTextGalleryViewModel<SwitchChange, SwitchChangeInfo>
{
    protected override ComponentResourceKey GetComponentResourceKey()
    {
        return BinderResources.SwitchChangeStyleKey;
    }
    private readonly ILanguageConfigurationService languageConfigurationService;
    private readonly ITextLibraryService textLibraryService;
    private readonly ILanguageService languageService;
    private readonly IStatusService statusService;
    private readonly TextRefresher textRefresher;

    public SwitchChangeViewModel(SwitchChange view, SwitchChangeInfo model, FenviDor.HMI.GraphLibInfo graphLibInfo,
        ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService,
        ILanguageService languageService, IStatusService statusService)
        : base(view, model)
    {
        this.languageConfigurationService = languageConfigurationService;
        this.textLibraryService = textLibraryService;
        this.languageService = languageService;
        this.statusService = statusService;

        // The picture follows the switch's own state.
        Gallery = new GraphPropertyGalleryInfo(model.GraphProperty, graphLibInfo, model.StatusNotifier, false);

        // The refresher is given this view model and the model, so it can call back into
        // RefreshText when language or status changes.
        var refresher = new SwitchChangeTextRefreshers.SwitchChangeTextRefresher(languageService, statusService);
        refresher.Initialize(this, model, languageConfigurationService, textLibraryService);
        this.textRefresher = refresher;

        // Text and size are set here so the view holds values before Bind runs.
        RefreshText();
        RefreshSize();
        Bind();
    }
    public override void RefreshText()
    {
        int languageId = languageService.CurrentLanguageId;
        // A language id beyond the configured count shows no text; for example, id 4 with 3
        // configurations sets Text to null.
        if (languageId > languageConfigurationService.Configurations.Count)
        {
            Text = null;
            return;
        }
        var model = Model.GetTextModel();
        // Language-independent text is always read from language 1.
        if (model.IsLanguageIndependent)
            languageId = 1;

        int statusId = statusService.CurrentStatusId;
        // Text appears only when the current status has its own state entry; any other status
        // clears it.
        if (model.SwitchChangeStateInfos.Contains(statusId))
            Text = EffectiveTextManager.GetReadonlyText(new SwitchChangeWritableTextModelAdapter(model, statusId), languageId, languageConfigurationService, textLibraryService);
        else
        {
            Text = null;
            return;
        }
    }

    public override void RefreshSize()
    {
        var model=Model.GetTextModel();         
        SizeLimt=ComponentSizeLimtFactory.CreateForSwitchChange(model, languageConfigurationService, textLibraryService);
    }

    public override void Dispose()
    {
        // The refresher is released before base cleanup.
        this.textRefresher.Dispose();
        base.Dispose();
    }
}
}
