using System.Linq;

namespace SwitchChangeBindings
{
    /// <summary>
    /// Binds a switch-change's text model to the text-editing operations; the status id picks
    /// which state text is edited.
    /// </summary>
    internal class SwitchChangeTextBinder : TextFormatting.Operations.TextOperationHandlerBase
    {
        private object textModel;
        private int languageIndex;
        private int statusId;

        protected override void ApplyTextOperation(
            ICSharpCode.WpfDesign.DesignItem designItem, FenviDor.Hmi.Configurations.Language.ILanguageConfigurationService languageConfigurationService, int languageIndex, int statusId)
        {
            var switchChangeViewModel = FenviDor.GraphicsDesigner.DesignItemExtension.GetViewAs<FenviDor.GraphicsDesigner.Binders.Components.SwitchChangeViewModel>(designItem);
            // A design item whose view is not a SwitchChangeViewModel fails here, before any field
            // or text context is set.
            if (switchChangeViewModel == null)
                throw new System.InvalidOperationException("The designItem must has as viewModel of " +
                typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.SwitchChange).FullName);
            this.languageIndex = languageIndex;
            this.statusId = statusId;
            // The text model follows the switch-change type (bit or word settings).
            this.textModel = FenviDor.Components.Parts.SwitchChangePart.SwitchChangeInfoExtension.GetTextModel(switchChangeViewModel.Model);

            this.SetTextContext(
                designItem, switchChangeViewModel, new FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeWritableTextModelAdapter(
                    (FenviDor.Hmi.Components.Parts.SwitchChangePart.ISwitchChangeTextModel)this.textModel, statusId), languageConfigurationService, languageIndex, statusId);
        }

        protected override int GetLanguageIndex()
        {
            // Language-independent text always edits language 1, whatever index the caller chose.
            if (!((FenviDor.Hmi.Components.Parts.SwitchChangePart.ISwitchChangeTextModel)this.textModel).IsLanguageIndependent)
            {
                return this.languageIndex;
            }

            return 1;
        }

        public override bool CheckStatusId()
        {
            // True only if a state with the stored id exists; with no states it is false.
            return ((FenviDor.Components.Parts.SwitchChangePart.IObservableSwitchChangeTextModel)this.textModel).SwitchChangeStateInfos.FirstOrDefault(t => t.Id == this.statusId) != null;
        }

        /// <summary>
        /// Switch-change text never takes the font style flag.
        /// </summary>
        public override bool UseFontStyle()
        {
            return false;
        }
    }

}
