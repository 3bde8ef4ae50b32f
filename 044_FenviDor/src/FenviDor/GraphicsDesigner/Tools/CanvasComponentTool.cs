/*
 * Holds one shared tool that creates canvas component models. CreateModel hands the inherited
 * creation flow a child model with a freshly generated id, and GetWindowSettings gives that flow a
 * fixed size for the settings window.
 */
using System.Collections.Generic;
using System.Windows;
using Torvoto.Obdetor.Commons;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
namespace FenviDor.GraphicsDesigner.Tools
{
    public class CanvasComponentTool : SettingFirstCreateComponentTool<CanvasComponent>
    {
        static CanvasComponentTool s_item = null;

        public static CanvasComponentTool Instance
        {
            get
            {
                // The instance is built on the first read, and every later read returns that same
                // object.
                return s_item ?? ( s_item = new CanvasComponentTool() );
            }
        }

        protected override IGraphic CreateModel()
        {
            // The id is generated for the CanvasComponentInfo type (the models the generator counts) before the model exists.
            return CanvasComponentInfo.CreateAsChild( GenerateComponentId( typeof( CanvasComponentInfo ) ) );
        }

        protected override IDictionary<string, object> GetWindowSettings()
        {
            // The anonymous object is converted into a name-to-value dictionary, so the window is
            // 600 wide and 800 high, and with SizeToContent.Manual its size does not follow its
            // content.
            return Torvoto.Obdetor.Commons.TypeUtilities.AnonymousTypeToDictionary(new { Width = 600d, Height = 800d, SizeToContent = SizeToContent.Manual });
        }
    }
}
