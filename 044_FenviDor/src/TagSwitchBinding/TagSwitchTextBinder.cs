/*
 * Binds a switch part's tag text to the font-editing base. InitializeCore must run first: it
 * rejects design items whose view is not a MoveViewModel, stores both incoming ids, and wraps the
 * model's Tag in a TagPropertyInfoAdapter. That adapter is kept in a public property and is also
 * passed, inside the writable text adapter, to SetTargets. The other overrides then read the
 * stored view model and ids.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using FontEditing;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;

namespace TagSwitchBinding
{
    class TagSwitchTextBinder : FontOperationBase
    {
        #region private fields

        private MoveViewModel moveViewModel;
        private int defaultStatusId = 0;
        private int specialStatusId = 0;

        #endregion
        /// <summary>
        /// have Property:TagPropertyAdapter is use at attached set text!  
        /// </summary>
        public TagPropertyInfoAdapter TagPropertyAdapter { get; set; }

        #region overrides

        /// <summary>
        /// set text 
        /// </summary>
        protected override void InitializeCore(DesignItem designItem, ILanguageConfigurationService lcm, int outShapeTextBlockModel, int languageId)
        {
            var viewModel = designItem.GetViewAs<MoveViewModel>();
            this.moveViewModel = viewModel ??
                 throw new InvalidOperationException(
                     "The designItem must has as viewModel of " +
                     typeof(MoveViewModel).FullName);
            this.defaultStatusId = outShapeTextBlockModel;
            // This value comes from languageId, and CheckStatusId later compares status ids
            // against it.
            this.specialStatusId = languageId;
            this.TagPropertyAdapter = new TagPropertyInfoAdapter(viewModel.Model.Tag);
            this.SetTargets(designItem, this.moveViewModel, new TagWritableTextModelAdapter(this.TagPropertyAdapter, languageId), lcm, outShapeTextBlockModel, languageId);
        }

        /// <summary>
        ///  open metho , is use to get binder value    
        /// </summary>
        protected override int GetOutShapeTextBlockModel()
        {
            // The stored id is returned only while the tag is language dependent; otherwise the
            // result is 1, whatever id was passed in.
            if (!this.moveViewModel.Model.Tag.IsLanguageIndependent)
            {
                return this.defaultStatusId;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        ///  open metho , is use to check status id is has 
        /// </summary>
        public override bool CheckStatusId()
        {
            bool isHasStatus = false;

            // True only when some entry of Statuses has an Id equal to the languageId stored at
            // initialization; an empty Statuses list gives false.
            var firstOrDefault = this.moveViewModel.Model.Tag.Statuses.FirstOrDefault(a => a.Id == this.specialStatusId);
            if (firstOrDefault != null)
            {
                isHasStatus = true;
            }
            return isHasStatus;
        }

        /// <summary>
        /// Unlike CheckStatusId, this does not consult the model and always reports false.
        /// </summary>
        public override bool UseFontStyle() {
            return false;
        }

        #endregion
    }
}
