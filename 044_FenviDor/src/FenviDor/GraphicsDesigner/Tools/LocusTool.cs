/*
 * Provides the shared tool that creates locus components through the setting-first creation base
 * class. It builds a LocusInfo model with a new component id. Before the settings dialog opens, it
 * runs the base preparation and then seeds the dialog's graph properties with the default graph
 * named Locus.
 */
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 轨迹组件
    /// </summary>
    public class LocusTool : SettingFirstCreateComponentTool<Presentation.Shapes.Locus>
    {
        private static LocusTool _instance;

        public static LocusTool Instance
        {
            get
            {
                // The instance is created on the first access and is reused on every later read.
                if (_instance == null)
                {
                    _instance = new LocusTool();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// 创建轨迹数据模型（采用组件config文件中的Info类）
        /// </summary>
        /// <returns></returns>
        protected override IGraphic CreateModel()
        {
            return LocusInfo.CreateAsChild(GenerateComponentId(typeof(LocusInfo)));
        }
        /// <summary>
        /// 显示组件数据设置对话框之前，初始化数据(默认采用轨迹样式)
        /// </summary>
        /// <param name="viewModel">弹出数据设置对话框时要绑定的ViewModel</param>
        protected override void BeforeShowSetting(object viewModel)
        {
            // The base preparation runs first, and the Locus default graph is then applied on top.
            // The view model is cast with as, so it must be a LocusViewModel for the next line to
            // run.
            base.BeforeShowSetting(viewModel);
            (viewModel as LocusViewModel).GraphPropertyViewModel.InitDefaultGraph("Locus");
        }
    }
}
