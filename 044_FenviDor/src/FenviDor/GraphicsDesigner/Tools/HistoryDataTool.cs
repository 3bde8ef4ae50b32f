/*
 * Provides the shared tool that creates history-data components through the setting-first creation
 * base class, supplying a HistoryDataInfo model built as a child with a newly generated component
 * id.
 */
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 历史数据组件的创建工具
    /// </summary>
    public class HistoryDataTool : SettingFirstCreateComponentTool<HistoryData>
    {
        private static HistoryDataTool _instance;

        public static HistoryDataTool Instance
        {
            get
            {
                // The instance is built on the first access; later reads return that same object.
                if (_instance == null)
                {
                    _instance = new HistoryDataTool();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// 创建历史数据数据模型（采用组件config文件中的Info类）
        /// </summary>
        /// <returns></returns>
        protected override IGraphic CreateModel()
        {
            return HistoryDataInfo.CreateAsChild(GenerateComponentId(typeof(HistoryDataInfo)));
        }
    }
}
