/*
 * Binds a switch design item's text to its tag data for one language and status. BindView fetches
 * the SwitchViewModel from the design item, caches it with the language and status ids, and wraps
 * the model's tag in an adapter. It then passes a writable text adapter built on that tag to the
 * base binder. The other overrides dereference the fields BindView sets, so BindView has to run
 * first. ResolveStatusId chooses which language id to look up, CheckStatusId tests that the status
 * exists, and UseFontStyle reads the matching language entry's font setting.
 */
using System;
using System.Linq;

namespace SwitchBinding
{
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Components.Parts.Tag;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Models.Components.Parts.Tag;
    using FenviDor.Hmi.Models.Font;
    using ICSharpCode.WpfDesign;
    using FenviDor.GraphicsDesigner.Binders.Components;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

    class SwitchBinder : ViewBinderBase
    {
        private object viewModel;

        private int languageId;

        private int statusId;

        private TagPropertyInfoAdapter tagPropertyInfo;

        public TagPropertyInfoAdapter GetTagPropertyInfo()
        {
            return this.tagPropertyInfo;
        }

        public void SetTagPropertyInfo(TagPropertyInfoAdapter value)
        {
            this.tagPropertyInfo = value;
        }

        protected override void BindView(DesignItem designItem, ILanguageConfigurationService languageService, int languageId, int statusId)
        {
            SwitchViewModel viewModel = default(SwitchViewModel);
            viewModel = DesignItemExtension.lnEVxt0MB<SwitchViewModel>(designItem);

            // A design item without a SwitchViewModel stops binding here, before any field is
            // written, so state cached by an earlier binding stays intact.
            if (viewModel == null)
              {
                  throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(SwitchPresentation).FullName);
                }

            this.viewModel = viewModel;
            this.languageId = languageId;

            this.statusId = statusId;

            // The model's Tag is cast to TagData, so a tag of another type throws
            // InvalidCastException here.
            this.SetTagPropertyInfo(new TagPropertyInfoAdapter((TagData)((SwitchInfo)viewModel.Model).Tag));

            this.M6lYlvq3fl(designItem, (FenviDor.Components.Text.ITextRefreshable)this.viewModel, new FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter((ITagPropertyModel)this.GetTagPropertyInfo(), statusId), languageService, languageId, statusId);
        }

        protected override int ResolveStatusId()
        {
            // Language-dependent tags resolve to the stored language id, and language-independent
            // ones resolve to the fixed id 1. For example, languageId 3 yields 3 only when the tag
            // is language-dependent. The check wraps the model's current Tag instead of the
            // adapter cached by BindView.
            if (!new TagPropertyInfoAdapter((TagData)((ViewModelBase<Switch, SwitchInfo>)this.viewModel).Model.Tag).IsLanguageIndependent)
              {
                  return this.languageId;
                }

            return 1;
        }

        public override bool CheckStatusId()
        {
            // True when at least one status carries the stored status id. An empty status list
            // gives false.
            return ((TagData)((ViewModelBase<Switch, SwitchInfo>)this.viewModel).Model.Tag).Statuses.FirstOrDefault((TagStatusData status) => status.Id == this.statusId) != null;
        }

        public override bool UseFontStyle()
        {
            bool? useFontStyle = default(bool?);

            var status =
                ((TagData)((ViewModelBase<Switch, SwitchInfo>)this.viewModel)
                .Model.Tag)
                .Statuses
                .FirstOrDefault((TagStatusData item) => item.Id == this.statusId);

            // A missing status or item list falls through to the default instead of throwing.
            if (status != null && status.Items != null)
              {
                  // ResolveStatusId is re-evaluated for each item the predicate tests.
                  var languageItem = status.Items.FirstOrDefault((TagStatusLanguageData item) => item.LanguageId == this.ResolveStatusId());
                  if (languageItem != null && languageItem.FontStyleInfo != null)
                    {
                        useFontStyle = ((NewFontWithFontStyleData)languageItem.FontStyleInfo).UseFontStyle;
                    }
                }

            // If no status, language entry or font info was found, the unset value becomes false.
            return useFontStyle.GetValueOrDefault();
        }
    }
}
