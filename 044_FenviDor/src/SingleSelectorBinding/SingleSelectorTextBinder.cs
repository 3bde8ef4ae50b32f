using FontEditing;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using ICSharpCode.WpfDesign;

namespace SingleSelectorBinding
{
    /// <summary>
    /// Links a single-choice selector to the shared font editing; its text lives in the model's
    /// SettingInfo.
    /// </summary>
    class SingleSelectorTextBinder : FontOperationBase
    {
        #region private fields

        private SingleSelectorViewModel singleSelectorViewModel;
        private int defaultStatusId = 0;
        #endregion

        #region overrides

        /// <summary>
        /// when binder refresh at view , view model will use this metho .
        /// </summary>
        /// <param name="designItem"> DesignItem </param>
        /// <param name="lcm"> Language Manager </param>
        /// <param name="outShapeTextBlockModel"> Text </param>
        /// <param name="languageId"> Language Id </param>
        protected override void InitializeCore(DesignItem designItem, ILanguageConfigurationService lcm, int outShapeTextBlockModel, int languageId)
        {
            singleSelectorViewModel = designItem.GetViewAs<SingleSelectorViewModel>();
            this.defaultStatusId = outShapeTextBlockModel;
            this.specialStatusId = languageId;
            // Reads SettingInfo through the view model stored above, so that assignment must come
            // first.
            this.SetTargets(designItem, singleSelectorViewModel, new SingleSelectorWritableTextModelAdapter(this.singleSelectorViewModel.Model.SettingInfo, languageId), lcm, outShapeTextBlockModel, languageId);
        }

        /// <summary>
        /// Get text from Setting , to Binder use at show text .
        /// </summary>
        protected override int GetOutShapeTextBlockModel()
        {
            // Language-independent settings always use entry 1, otherwise the id given at
            // initialization.
            if (!this.singleSelectorViewModel.Model.SettingInfo.IsLanguageIndependent)
            {
                return this.defaultStatusId;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// A selector is always treated as having a status, so no lookup is done.
        /// </summary>
        public override bool CheckStatusId()
        {
            return true;
        }
        /// <summary>
        /// Custom font styles never apply to selectors.
        /// </summary>
        public override bool UseFontStyle()
        {
            return false;
        }
        #endregion
        #region private fields

        private int specialStatusId = 0;
        #endregion
    }
}
