/*
 * Applies a text operation to a single-selector design item. It fetches the item's view model,
 * records the two integer arguments, and binds targets through an adapter over the selector's
 * setting info. The other overrides read these recorded fields, so ApplyOperation must run before
 * them.
 */
using System.Linq;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using ICSharpCode.WpfDesign;
using TextStyling;

namespace SingleSelectorBinding
{
    class SingleSelectorBinder : TextOperationBase
    {
        SingleSelectorViewModel _singleSelectorViewModel;
        int _size;
        int _row;
        protected override void ApplyOperation(DesignItem designItem, ILanguageConfigurationService languageConfigurationService, int fontSize, int fontWeight)
        {
            _singleSelectorViewModel = designItem.GetViewModel<SingleSelectorViewModel>();
            _size = fontSize;
            _row = fontWeight;
            BindTargets(designItem, _singleSelectorViewModel,
                new SingleSelectorWritableTextModelAdapter(_singleSelectorViewModel.Model.SettingInfo, fontWeight),
                languageConfigurationService, fontSize, fontWeight);
        }

        /// <summary>
        /// Returns 1 when the setting is language-independent; otherwise it returns the fontSize
        /// value stored by ApplyOperation.
        /// </summary>
        protected override int GetLanguageId()
        {
            if (_singleSelectorViewModel.Model.SettingInfo.IsLanguageIndependent)
                return 1;
            else
                return _size;
        }

        /// <summary>
        /// True only when some state info's Id equals the stored fontWeight value; for example,
        /// fontWeight 2 matches a state whose Id is 2.
        /// </summary>
        public override bool CheckStatusId()
        {
            var settingInfo = _singleSelectorViewModel.Model.SettingInfo;
            return settingInfo.SingleSelectorStateInfos.FirstOrDefault(info => info.Id == _row) != null;
        }
        public override bool UseFontStyle()
        {
            return false;
        }
    }
}
