/*
 * Refreshes the text of switch parts through the PartBinderBase hooks. ApplySwitchBinding gets the
 * item's SwitchViewModel and stores it with the chosen language. It wraps the model's tag in an
 * adapter and passes a tag-backed text model to RefreshText. ResolveLanguageIndex reads the stored
 * view model back, so ApplySwitchBinding must run first; otherwise viewModeledView is null and
 * reading its Model throws.
 */
using System;
using System.Windows;

using ICSharpCode.WpfDesign;

using bffnbvsIpHXrNQj3YaO;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;

namespace Binders.SwitchPart
{
    class SwitchPartBinder : PartBinderBase
    {
        /// <summary>
        /// Held as object and cast to ITextRefreshable or ViewModelBase&lt;Switch, SwitchInfo&gt;
        /// where each is needed.
        /// </summary>
        private object viewModeledView;
        private int selectedLanguageId;
        private TagPropertyInfoAdapter tagPropertyInfo;

        //Feature: TagProperty
        public TagPropertyInfoAdapter GetTagInfo()
        {
            return tagPropertyInfo;
        }

        public void SetTagInfo(TagPropertyInfoAdapter value)
        {
            tagPropertyInfo = value;
        }

        protected override void ApplySwitchBinding(
            DesignItem targetViewItem, ILanguageConfigurationService languageConfigurationService, int languageId, int animationMode)
        {
            var viewModel = targetViewItem.As<SwitchViewModel>();
            // An item with no SwitchViewModel cannot be bound, so it fails here before any field
            // is changed.
            if (viewModel == null) throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(SwitchViewModel).FullName);

            viewModeledView = viewModel;
            selectedLanguageId = languageId;

            SetTagInfo(new TagPropertyInfoAdapter(viewModel.Model.Tag));
            // The view model is the refresh target; the adapter just stored is wrapped with the
            // animation mode as a writable text model.
            RefreshText(targetViewItem, (ITextRefreshable)viewModeledView, new TagWritableTextModelAdapter(GetTagInfo(), animationMode), languageConfigurationService, languageId, animationMode);
        }

        protected override int ResolveLanguageIndex()
        {
            var model = ((ViewModelBase<Switch, SwitchInfo>)viewModeledView).Model;
            // A language-independent tag always gives index 1; otherwise the id from the last
            // ApplySwitchBinding call is returned, so an id of 3 gives 3.
            return new TagPropertyInfoAdapter(model.Tag).IsLanguageIndependent ? 1 : selectedLanguageId;
        }
    }
}
