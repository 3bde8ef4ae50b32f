/*
 * Provides the designer's move-component tool as one shared instance. CreateModel builds a
 * MoveInfo child with a generated id. The setting hooks work as a pair on a MoveViewModel:
 * BeforeShowSetting loads the default "Move" graph and turns on auto-showing of the first switch
 * action setting, and AfterShowSetting turns that flag back off, so it is only on around this
 * showing.
 */
using System;
using FenviDor.Components.Parts.MovePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesignPresentation.Presentation;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class MoveTool : SettingFirstCreateComponentTool<Move>
    {
        static MoveTool _instance;

        public static MoveTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MoveTool();
                }
                return _instance;
            }
        }


        protected override GraphicsDesign.IGraphic CreateModel()
        {
            MoveInfo result = MoveInfo.CreateAsChild(this.GenerateComponentId(typeof(ComponentType.MoodScene)));
            return result;
        }

        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);
            MoveViewModel moveViewModel = viewModel as MoveViewModel;
            moveViewModel.GraphPropertyViewModel.InitDefaultGraph("Move");
            moveViewModel.AutoShowFirstSwitchActionSetting = true;
        }


        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            MoveViewModel switchViewModel = viewModel as MoveViewModel;
            // Any view model of another type is rejected before the flag is changed.
            if (!(viewModel is MoveViewModel)) throw new ArgumentNullException("switchViewModel");
            switchViewModel.AutoShowFirstSwitchActionSetting = false;
        }
    }
}
