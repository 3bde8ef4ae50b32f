/*
 * Tool for placing WindowSelector shapes, used through one shared instance whose CreateModel
 * supplies the model that the base class registers.
 */
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class WindowSelectorTool : SettingFirstCreateComponentTool<WindowSelector>
    {
        private static WindowSelectorTool instance;
        public static WindowSelectorTool Instance
        {
            get
            {
                // Built on first read; every later read returns that same tool.
                if (instance == null) { instance = new WindowSelectorTool(); }
                return instance;
            }
        }

        #region シーケンス
        protected override IGraphic CreateModel()
        {
            // The ID is requested for the WindowSelectorInfo type and handed to CreateAsChild,
            // whose result the base CreateItem pairs with the new item.
            return FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfo.CreateAsChild(
                GenerateComponentId(typeof(FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfo)));
        }
        #endregion
    }
}
