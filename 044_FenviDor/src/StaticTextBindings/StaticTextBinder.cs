/*
 * Binds a static-text design item to the text-formatting handler, writing through an adapter over
 * the model's NormalInfo. ApplyTextOperation must run first: it stores the view model and language
 * index that GetLanguageIndex and UseFontStyle read later. It also rejects items whose view is not
 * a StaticTextViewModel.
 */
using System.Linq;

namespace StaticTextBindings
{
    internal class StaticTextBinder : TextFormatting.Operations.TextOperationHandlerBase
    {
        private object viewModel;
        private int languageIndex;

        protected override void ApplyTextOperation(
            ICSharpCode.WpfDesign.DesignItem designItem, FenviDor.Hmi.Configurations.Language.ILanguageConfigurationService languageConfigurationService, int languageIndex, int statusId)
        {
            var staticTextViewModel = FenviDor.GraphicsDesigner.DesignItemExtension.GetViewAs<FenviDor.GraphicsDesigner.Binders.Components.StaticTextViewModel>(designItem);
            // The throw happens inside the assignment expression, so a wrong item leaves viewModel
            // and languageIndex from any previous call untouched.
            this.viewModel = staticTextViewModel ??
                throw new System.InvalidOperationException("The designItem must has as viewModel of " +
                typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText).FullName);
            this.languageIndex = languageIndex;

            this.SetTextContext(designItem, (FenviDor.Components.Text.ITextRefreshable)this.viewModel, new FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextWritableTextModelAdapter(((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText, FenviDor.Components.Graphicses.StaticTextInfo>)this.viewModel).Model.NormalInfo), languageConfigurationService, languageIndex, statusId);
        }

        protected override int GetLanguageIndex()
        {
            // Language-independent text maps to 1 regardless of the index passed in.
            if (!((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText, FenviDor.Components.Graphicses.StaticTextInfo>)this.viewModel).Model.NormalInfo.IsLanguageIndependent)
            {
                return this.languageIndex;
            }

            return 1;
        }

        public override bool CheckStatusId()
        {
            return true;

        }

        public override bool UseFontStyle()
        {
            // Looks up the content entry whose LanguageSN equals the effective language index; for
            // language-independent text that is the entry with LanguageSN 1.
            var temp = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText, FenviDor.Components.Graphicses.StaticTextInfo>)this.viewModel).Model.NormalInfo.StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == this.GetLanguageIndex());
            // A missing entry or a missing FontStyleInfo both yield false; only when FontStyleInfo
            // is present does its own UseFontStyle flag decide.
            return temp == null ? false : temp.FontStyleInfo == null ? false : temp.FontStyleInfo.UseFontStyle;
        }
    }
}
