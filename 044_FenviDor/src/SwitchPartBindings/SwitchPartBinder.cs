/*
 * Binds a design item whose view is a MoveViewModel to the text-formatting handler, writing text
 * through the model's Tag for one status. ApplyTextOperation stores the view model, language index
 * and status id and wraps the Tag in a TagPropertyInfoAdapter kept in a field. It then passes
 * SetTextContext a TagWritableTextModelAdapter built from that adapter and the status id.
 * GetLanguageIndex and CheckStatusId read the stored values, so they depend on ApplyTextOperation
 * having been called first.
 */
using System.Linq;

namespace SwitchPartBindings
{
    internal class SwitchPartBinder : TextFormatting.Operations.TextOperationHandlerBase
    {
        private object viewModel;
        private int languageIndex;
        private int statusId;
        /// <summary>
        /// Replaced on each ApplyTextOperation call and exposed through GetTagProperty and
        /// SetTagProperty.
        /// </summary>
        private FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter tagProperty;

        public FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter GetTagProperty()
        {
            return this.tagProperty;
        }

        public void SetTagProperty(FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter value)
        {
            this.tagProperty = value;
        }

        protected override void ApplyTextOperation(
            ICSharpCode.WpfDesign.DesignItem designItem, FenviDor.Hmi.Configurations.Language.ILanguageConfigurationService languageConfigurationService, int languageIndex, int statusId)
        {
            var moveViewModel = FenviDor.GraphicsDesigner.DesignItemExtension.GetViewAs<FenviDor.GraphicsDesigner.Binders.Components.MoveViewModel>(designItem);
            // Throws before any field is assigned, so a wrong item leaves the state from any
            // previous call in place.
            this.viewModel = moveViewModel ??
                throw new System.InvalidOperationException("The designItem must has as viewModel of " +
                typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Move).FullName);
            this.languageIndex = languageIndex;
            this.statusId = statusId;
            // Stored before SetTextContext because the writable adapter below is built from it via
            // GetTagProperty.
            this.SetTagProperty(new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter(moveViewModel.Model.Tag));

            this.SetTextContext(
                designItem, (FenviDor.Components.Text.ITextRefreshable)this.viewModel, new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter(
                    this.GetTagProperty(), statusId), languageConfigurationService, languageIndex, statusId);
        }

        protected override int GetLanguageIndex()
        {
            var tag = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Move, FenviDor.Components.Parts.MovePart.MoveInfo>)this.viewModel).Model.Tag;
            // Language-independent tags report 1 instead of the stored index.
            if (!tag.IsLanguageIndependent)
            {
                return this.languageIndex;
            }

            return 1;
        }

        public override bool CheckStatusId()
        {
            var tag = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Move, FenviDor.Components.Parts.MovePart.MoveInfo>)this.viewModel).Model.Tag;
            // Valid only when the tag has a status whose Id matches the stored one; for example,
            // status id 3 against statuses with Ids 0 and 1 gives false.
            return tag.Statuses.FirstOrDefault(t => t.Id == this.statusId) != null;
        }

        public override bool UseFontStyle()
        {
            return false;
        }
    }

}
