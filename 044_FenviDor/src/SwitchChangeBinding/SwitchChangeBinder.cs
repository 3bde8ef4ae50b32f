/*
 * Binds a switch-change design item's text to its text model for one language and status. BindView
 * fetches the SwitchChangeViewModel and caches the language id, status id and the model's text
 * model. It then hands a writable text adapter over that text model to the base binder. The
 * remaining overrides read those cached fields, so BindView has to run first.
 */
using System;
using System.Linq;

namespace SwitchChangeBinding
{
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
    using ICSharpCode.WpfDesign;
    using FenviDor.GraphicsDesigner.Binders.Components;

    class SwitchChangeBinder : ViewBinderBase
    {
        private int languageId;

        private object textModel;

        private int statusId;

        protected override void BindView(DesignItem designItem, ILanguageConfigurationService languageService, int languageId, int statusId)
        {
            SwitchChangeViewModel viewModel = default(SwitchChangeViewModel);
            viewModel = DesignItemExtension.lnEVxt0MB<SwitchChangeViewModel>(designItem);

            // Validation happens before any field is written, so a failed bind leaves earlier
            // state unchanged.
            if (null == viewModel)
              {
                  throw new InvalidOperationException("The designItem must has as viewModel of " + typeof(SwitchChangePresentation).FullName);
              }

            this.languageId = languageId;
            // This reference is captured once. ResolveStatusId and CheckStatusId use it and do not
            // re-read the model.
            this.textModel = viewModel.Model.GetTextModel();

            this.statusId = statusId;

            this.M6lYlvq3fl(designItem, viewModel, new SwitchChangeWritableTextModelAdapter((ISwitchChangeTextModel)this.textModel, statusId), languageService, languageId, statusId);
        }

        protected override int ResolveStatusId()
        {
            // Language-dependent text resolves to the stored language id, otherwise to the fixed
            // id 1.
            if (!((ISwitchChangeTextModel)this.textModel).IsLanguageIndependent)
              {
                  return this.languageId;
                }

            return 1;
        }

        // 检查状态Id是否支持，Id可为图元，Info，EngineSwitchChange等，如果一定要更改Id，请参考图元的Id属性
        public override bool CheckStatusId()
        {
            // Here the text model is cast to IObservableSwitchChangeTextModel, a different
            // interface from the one BindView uses. An empty state list gives false.
            return ((IObservableSwitchChangeTextModel)this.textModel).SwitchChangeStateInfos.FirstOrDefault((SwitchChangeStateInfo state) => state.Id == this.statusId) != null;
        }

        /// <summary>
        /// 是否支持。
        /// <br/> False --支持，且此控件不支持样式配置。
        /// <br/> True --不支持。
        /// </summary>
        public override bool UseFontStyle()
        {
            // The result is constant, unlike the switch binder, which reads per-language font
            // data.
            return false;
        }
    }
}
