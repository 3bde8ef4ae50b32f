/*
 * Tool for placing WebCamera shapes through one shared instance, supplying the model the base
 * class registers.
 */
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class WebCameraTool : SettingFirstCreateComponentTool<WebCamera>
    {
        private static WebCameraTool instance;
        public static WebCameraTool Instance
        {
            get
            {
                // Built on first read; every later read returns that same tool.
                if (instance == null) { instance = new WebCameraTool(); }
                return instance;
            }
        }

        #region シーケンス
        protected override IGraphic CreateModel()
        {
            // The ID is requested for the WebCameraInfo type and handed to CreateAsChild, whose
            // result the base CreateItem pairs with the new item.
            return FenviDor.Components.Parts.WebCameraPart.WebCameraInfo.CreateAsChild(
                GenerateComponentId(typeof(FenviDor.Components.Parts.WebCameraPart.WebCameraInfo)));
        }
        #endregion
    }
}
