/*
 * Binds a static text view model to the font-editing base. InitializeCore must run first, since it
 * stores the view model and the incoming id that GetOutShapeTextBlockModel and UseFontStyle later
 * read. The text is reached through an adapter over the model's NormalInfo, which is passed to
 * SetTargets with the language service and both ids.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using FontEditing;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;

namespace StaticTextBinding
{
    class StaticTextBinder : FontOperationBase
    {
        #region private fields

        private StaticTextViewModel staticTextViewModel;
        private int defaultStatusId = 0;

        #endregion

        #region overrides

        /// <summary>
        /// set text
        /// </summary>
        protected override void InitializeCore(DesignItem designItem, ILanguageConfigurationService lcm, int outShapeTextBlockModel, int languageId)
        {
            var viewModel = designItem.GetViewAs<StaticTextViewModel>();
            // A design item whose view is not a StaticTextViewModel fails here, before any field
            // is set, so the other overrides never see a null view model.
            this.staticTextViewModel = viewModel ??
                 throw new InvalidOperationException(
                     "The designItem must has as viewModel of " +
                     typeof(StaticTextViewModel).FullName);
            this.defaultStatusId = outShapeTextBlockModel;
            this.SetTargets(designItem, this.staticTextViewModel,
                new StaticTextWritableTextModelAdapter(viewModel.Model.NormalInfo), lcm, outShapeTextBlockModel, languageId);
        }

        /// <summary>
        ///  open metho , is use to get binder value   ,
        /// </summary>
        protected override int GetOutShapeTextBlockModel()
        {
            // The flag is re-read on every call, so a stored id of 3 comes back as 3 only while
            // IsLanguageIndependent is false, and as 1 otherwise.
            if (!this.staticTextViewModel.Model.NormalInfo.IsLanguageIndependent)
            {
                return this.defaultStatusId;
            }
            return 1;
        }

        /// <summary>
        ///  open metho , is use to check status id is has 
        /// </summary>
        public override bool CheckStatusId()
        {
            return true;
        }

        public override bool UseFontStyle()
        {
            bool? isUseContentFontStyle = null;
            // Content entries are matched by LanguageSN against the id chosen above; if several
            // match, only the first counts.
            var firstOrDefault = this.staticTextViewModel.Model.NormalInfo.StaticTextContentInfos.FirstOrDefault(a => a.LanguageSN == this.GetOutShapeTextBlockModel());
            if (firstOrDefault != null)
            {
                isUseContentFontStyle = firstOrDefault.FontStyleInfo?.UseFontStyle;
            }
            // No matching entry, missing font style info or a null flag all yield false.
            return isUseContentFontStyle ?? false;
        }


        #endregion
    }
}
