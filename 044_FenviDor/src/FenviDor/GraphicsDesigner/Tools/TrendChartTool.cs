/*
 * Tool for placing TrendChart shapes through one shared instance, supplying the model the base
 * class registers.
 */
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class TrendChartTool : SettingFirstCreateComponentTool<TrendChart>
    {
        private static TrendChartTool instance;
        public static TrendChartTool Instance
        {
            get
            {
                // Built on first read; every later read returns that same tool.
                if (instance == null) { instance = new TrendChartTool(); }
                return instance;
            }
        }

        #region シーケンス
        protected override IGraphic CreateModel()
        {
            // The ID is requested for the TrendChartInfo type and handed to CreateAsChild, whose
            // result the base CreateItem pairs with the new item.
            return FenviDor.Components.Parts.TrendChartPart.TrendChartInfo.CreateAsChild(
                GenerateComponentId(typeof(FenviDor.Components.Parts.TrendChartPart.TrendChartInfo)));
        }
        #endregion
    }
}
