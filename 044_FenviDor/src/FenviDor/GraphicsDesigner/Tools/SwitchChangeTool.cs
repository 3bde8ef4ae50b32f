/*
 * Creates switch-change components in the designer through one shared instance. CreateModel builds
 * the model from a generated id and the currently selected SwitchChangeType. BeforeShowSetting and
 * AfterShowSetting bracket the settings display, turning the view model's automatic showing of the
 * first switch action setting on and then back off.
 */
using System;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class SwitchChangeTool : SettingFirstCreateComponentTool<SwitchChange>
    {

        private static SwitchChangeTool _switchChangeTool;

        public static SwitchChangeTool Instance
        {
            get { return _switchChangeTool ?? (_switchChangeTool = new SwitchChangeTool()); }
        }

        /// <summary>
        /// Read by CreateModel on every creation and kept between creations, since Instance always
        /// returns the same object.
        /// </summary>
        public SwitchChangeType SwitchChangeType { get; set; }

        protected override IGraphic CreateModel()
        {
            var switchChangeInfo = SwitchChangeInfo.CreateAsChild(GenerateComponentId(typeof(SwitchChangeInfo)));
            switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType = SwitchChangeType;
            return switchChangeInfo;
        }


        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);
            var switchChangeViewModel = viewModel as SwitchChangeViewModel;
            switchChangeViewModel.GraphPropertyViewModel.InitDefaultGraph("SwitchChange");
            // Switched back off in AfterShowSetting once the settings have been shown.
            switchChangeViewModel.AutoShowFirstSwitchActionSetting = true;
        }


        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            var switchChangeViewModel = viewModel as SwitchChangeViewModel;
            // Throws when the view model is null or is not a SwitchChangeViewModel.
            if (!(viewModel is SwitchChangeViewModel))
                throw new ArgumentNullException("switchChangeViewModel");

            switchChangeViewModel.AutoShowFirstSwitchActionSetting = false;
        }
    }
}
