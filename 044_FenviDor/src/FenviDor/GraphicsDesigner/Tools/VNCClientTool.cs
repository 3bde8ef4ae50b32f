/*
 * Tool for placing VNCClient shapes through one shared instance, supplying the model the base
 * class registers.
 */
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class VNCClientTool : SettingFirstCreateComponentTool<VNCClient>
    {
        private static VNCClientTool instance;
        public static VNCClientTool Instance
        {
            get
            {
                // Built on first read; every later read returns that same tool.
                if (instance == null) { instance = new VNCClientTool(); }
                return instance;
            }
        }

        #region シーケンス
        protected override IGraphic CreateModel()
        {
            // The ID is requested for the VNCClientInfo type and handed to CreateAsChild, whose
            // result the base CreateItem pairs with the new item.
            return FenviDor.Components.Parts.VNCClientPart.VNCClientInfo.CreateAsChild(
                GenerateComponentId(typeof(FenviDor.Components.Parts.VNCClientPart.VNCClientInfo)));
        }
        #endregion
    }
}
