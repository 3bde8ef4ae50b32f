/*
 * Creates Move components through the settings-first creation flow. CreateModel builds a MoveInfo
 * child with a generated id. BeforeShowSetting loads the "Move" default graph into the view model
 * and raises AutoShowFirstSwitchActionSetting, and AfterShowSetting lowers it again, so the flag
 * is true only between the two hooks. Instance hands out one tool, created on first read.
 */
using FenviDor.Components.Parts.MovePart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 移动工具
    /// </summary>
    public class MoveTool : SettingFirstCreateComponentTool<Move>
    {
        private static MoveTool _instance;

        /// <summary>
        /// 创建移动构件
        /// </summary>
        /// <returns>IGraphic</returns>
        protected override IGraphic CreateModel()
        {
            // The same type, typeof(MoveInfo), is passed to the id generator and built by
            // CreateAsChild, so the ids follow the MoveInfo count.
            return MoveInfo.CreateAsChild(GenerateComponentId(typeof(MoveInfo)));
        }

        /// <summary>
        /// 显示设置界面之前
        /// </summary>
        /// <param name="viewModel">viewModel</param>
        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);
            MoveViewModel moveViewModel = viewModel as MoveViewModel;
            moveViewModel.GraphPropertyViewModel.InitDefaultGraph("Move");
            // Left true on purpose; AfterShowSetting is the only place that clears it.
            moveViewModel.AutoShowFirstSwitchActionSetting = true;
        }

        /// <summary>
        ///显示设置界面之后
        /// </summary>
        /// <param name="viewModel">viewModel</param>
        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            MoveViewModel moveViewModel = viewModel as MoveViewModel;
            if (viewModel is MoveViewModel == false)
            {
                throw new ArgumentNullException("switchViewModel");
            }
            moveViewModel.AutoShowFirstSwitchActionSetting = false;
        }

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public MoveTool()
        {
            Initialize();
        }

        #endregion

        #region 成员函数

        #region  单例模式创建类

        /// <summary>
        /// 单例
        /// </summary>
        public static MoveTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor is public, so this shared tool is not the only one that can
                    // exist.
                    _instance = new MoveTool();
                }
                return _instance;
            }
        }
        #endregion
        #endregion
    }
}
