/*
 * Supplies the text for one status of a switch part's tag. RefreshTextBinding must run first: it
 * stores the SwitchViewModel, group id and status id, then hands a tag-backed writable adapter to
 * the base CreateOrUpdateTextModel. The other overrides read those fields and would hit a null
 * _viewModel otherwise.
 */
using System;
using System.Linq;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using ICSharpCode.WpfDesign;

namespace SwitchPartTextModels
{
    internal class SwitchTagTextModel : TextModelBase
    {
        private SwitchViewModel _viewModel;
        private int _gId;
        private int _statusId;
        TagPropertyInfoAdapter _tagPropertyInfo;

        public TagPropertyInfoAdapter TagPropertyInfo
        {
            get { return _tagPropertyInfo; }
            set { _tagPropertyInfo = value; }
        }

        protected override void RefreshTextBinding(DesignItem designItem, ILanguageConfigurationService languageConfigurationService, int gId, int id)
        {
            var viewModel = DesignItemExtension.GetViewModel<SwitchViewModel>(designItem);
            // A missing view model is rejected before any field changes, so a failed refresh
            // leaves the earlier state intact.
            _viewModel = viewModel ?? throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(SwitchViewModel).FullName);
            this._gId = gId;
            this._statusId = id;
            // Rebuilt on each refresh to wrap the model's current tag; it and the status id back
            // the writable text adapter.
            TagPropertyInfo = new TagPropertyInfoAdapter(viewModel.Model.Tag);
            CreateOrUpdateTextModel(designItem, (ITextRefreshable)_viewModel, new TagWritableTextModelAdapter(TagPropertyInfo, id), languageConfigurationService, gId, id);
        }

        /// <summary>
        /// Selects the LanguageId that UseFontStyle matches: with gId 3, a language-dependent tag
        /// yields 3 and a language-independent one yields 1. It wraps the current tag again instead
        /// of using TagPropertyInfo.
        /// </summary>
        protected override int GetStatusIndex()
        {
            if (!new TagPropertyInfoAdapter(_viewModel.Model.Tag).IsLanguageIndependent)
            {
                return _gId;
            }
            return 1;
        }

        public override bool CheckStatusId()
        {
            return _viewModel.Model.Tag.Statuses.FirstOrDefault(a => a.Id == _statusId) != null;
        }

        public override bool UseFontStyle()
        {
            // Each missing link (status, item list, language entry, font info) yields false.
            var tagStatus = _viewModel.Model.Tag.Statuses.FirstOrDefault(a => a.Id == _statusId);
            if (tagStatus == null) return false;

            var statusLanguages = tagStatus.Items;
            if (statusLanguages == null) return false;

            var statusLanguage = statusLanguages.FirstOrDefault(a => a.LanguageId == this.GetStatusIndex());
            if (statusLanguage == null) return false;

            var fontStyle = statusLanguage.FontStyleInfo;
            if (fontStyle != null) return fontStyle.UseFontStyle;

            return false;
        }
    }
}
