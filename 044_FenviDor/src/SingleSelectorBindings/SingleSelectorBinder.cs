/*
 * Binds a single-selector design item to the shared text-formatting handler. ApplyTextOperation
 * captures the item's view model, language index and state id, then passes SetTextContext a
 * writable adapter over the model's SettingInfo for that state. The overridden queries read the
 * captured view model, so they depend on ApplyTextOperation having run first.
 */
namespace SingleSelectorBindings
{
    internal class SingleSelectorBinder : TextFormatting.Operations.TextOperationHandlerBase
    {
        /// <summary>
        /// Held as object and cast back to ViewModelBase of SingleSelector and SingleSelectorInfo
        /// whenever the model is needed.
        /// </summary>
        private object viewModel;
        private int languageIndex;
        private int stateId;

        protected override void ApplyTextOperation(
            ICSharpCode.WpfDesign.DesignItem designItem, FenviDor.Hmi.Configurations.Language.ILanguageConfigurationService languageConfigurationService, int languageIndex, int stateId)
        {
            this.viewModel = FenviDor.GraphicsDesigner.DesignItemExtension.GetViewAs<FenviDor.GraphicsDesigner.Binders.Components.SingleSelectorViewModel>(designItem);
            this.languageIndex = languageIndex;
            this.stateId = stateId;

            this.SetTextContext(
                designItem,
                (FenviDor.Components.Text.ITextRefreshable)this.viewModel,
                new FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorWritableTextModelAdapter(
                    ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.SingleSelector, FenviDor.Components.Parts.SingleSelectorPart.SingleSelectorInfo>)this.viewModel).Model.SettingInfo,
                    stateId), languageConfigurationService, languageIndex, stateId);
        }

        protected override int GetLanguageIndex()
        {
            // A language-independent setting reports 1 instead of the stored index, so with
            // languageIndex 3 a language-independent selector still resolves to 1.
            if (!((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.SingleSelector, FenviDor.Components.Parts.SingleSelectorPart.SingleSelectorInfo>)this.viewModel).Model.SettingInfo.IsLanguageIndependent)
            {
                return this.languageIndex;
            }

            return 1;
        }

        /// <summary>
        /// Accepts any state id without checking it against the model.
        /// </summary>
        public override bool CheckStatusId()
        {
            return true;
        }

        public override bool UseFontStyle()
        {
            return false;

        }
    }

}
