/*
 * Creates switch or indicator components in the designer through one shared instance. IsIndicator
 * and RegisterControlType are passed to the model factory, and IsIndicator also picks the default
 * graph name. Before the settings are shown, a plain switch gets the chosen FunctionType, the
 * first-shown action runs and automatic showing of the first switch action is turned on.
 * Afterwards that automatic showing is turned off and the function type is cleared to null.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;


namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 开关  工具  创建页面时 所调用的 操作
    /// </summary>
    public class SwitchTool : SettingFirstCreateComponentTool<Switch>
    {
        private static SwitchTool _switchTool;

        public static SwitchTool Instance
        {
            get { return _switchTool ?? (_switchTool = new SwitchTool()); }
        }

        public RegisterControlType RegisterControlType { get; set; }

        public SwitchFunctionType FunctionType { get; set; }

        /// <summary>
        /// When true, FunctionType is not copied to the view model and the default graph is
        /// "Indicator" instead of "Switch".
        /// </summary>
        public bool IsIndicator { get; set; }

        protected override IGraphic CreateModel()
        {
            return SwitchInfo.CreateAsChild(GenerateComponentId(typeof(SwitchInfo)), IsIndicator, RegisterControlType);
        }


        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);

            var switchViewModel = viewModel as SwitchViewModel;
            // A missing or wrong view model is rejected before any default is applied.
            if (switchViewModel == null)
                throw new ArgumentNullException("switchViewModel");

            //默认初始化一些信息
            switchViewModel.GraphPropertyViewModel.InitDefaultGraph(IsIndicator ? "Indicator" : "Switch");
            if (!IsIndicator)
            {
                switchViewModel.SwitchSettingViewModel.FnctionType = FunctionType;
            }
            switchViewModel.PerformFirstShownAction();
            switchViewModel.AutoShowFirstSwitchActionSetting = true;
        }



        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            var switchViewModel = viewModel as SwitchViewModel;
            // Throws for null or any view model that is not a SwitchViewModel.
            if (!(viewModel is SwitchViewModel))
                throw new ArgumentNullException("switchViewModel");

            switchViewModel.AutoShowFirstSwitchActionSetting = false;
            // Cleared so the tool's FunctionType does not stay on the view model after the
            // settings close.
            switchViewModel.SwitchSettingViewModel.FnctionType = null;
        }
    }
}
