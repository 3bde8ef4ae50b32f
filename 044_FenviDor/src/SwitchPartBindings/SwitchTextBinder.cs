using System.Linq;

namespace SwitchPartBindings
{
    /// <summary>
    /// Binds a switch's tag text to the text-editing operations; the status id picks which tag
    /// status text is edited.
    /// </summary>
    internal class SwitchTextBinder : TextFormatting.Operations.TextOperationHandlerBase
    {
        private object viewModel;
        private int languageIndex;
        private int statusId;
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
            var switchViewModel = FenviDor.GraphicsDesigner.DesignItemExtension.GetViewAs<FenviDor.GraphicsDesigner.Binders.Components.SwitchViewModel>(designItem);
            // A design item whose view is not a SwitchViewModel fails here, before any field or
            // text context is set.
            this.viewModel = switchViewModel ??
                throw new System.InvalidOperationException("The designItem must has as viewModel of " +
                typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Switch).FullName);
            this.languageIndex = languageIndex;
            this.statusId = statusId;
            this.SetTagProperty(new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.TagPropertyInfoAdapter(switchViewModel.Model.Tag));

            // Runs last because the adapter reads the tag property stored on the line above.
            this.SetTextContext(
                designItem, (FenviDor.Components.Text.ITextRefreshable)this.viewModel, new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter(
                    this.GetTagProperty(), statusId), languageConfigurationService, languageIndex, statusId);
        }

        protected override int GetLanguageIndex()
        {
            var tag = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Switch, FenviDor.Components.Parts.SwitchPart.SwitchInfo>)this.viewModel).Model.Tag;
            // Language-independent tags always edit language 1, whatever index the caller chose.
            if (!tag.IsLanguageIndependent)
            {
                return this.languageIndex;
            }

            return 1;
        }

        public override bool CheckStatusId()
        {
            var tag = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Switch, FenviDor.Components.Parts.SwitchPart.SwitchInfo>)this.viewModel).Model.Tag;
            // True only if the tag has a status with the stored id; with no statuses it is false.
            return tag.Statuses.FirstOrDefault(t => t.Id == this.statusId) != null;
        }

        /// <summary>
        /// True only when the status has an item for the effective language whose font style is
        /// present and in use; any missing link gives false.
        /// </summary>
        public override bool UseFontStyle()
        {
            var tag = ((FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Switch, FenviDor.Components.Parts.SwitchPart.SwitchInfo>)this.viewModel).Model.Tag;
            var item = tag.Statuses.FirstOrDefault(t => t.Id == this.statusId)?.Items?.FirstOrDefault(t => t.LanguageId == this.GetLanguageIndex());
            return item != null && item.FontStyleInfo != null && item.FontStyleInfo.UseFontStyle;
        }
    }

}
