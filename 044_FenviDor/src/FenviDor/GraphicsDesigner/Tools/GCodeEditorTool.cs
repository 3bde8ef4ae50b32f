/*
 * Designer tool that places a G-code editor part. It supplies only a shared instance and the model
 * factory; everything else comes from the inherited SettingFirstCreateComponentTool behaviour.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class GCodeEditorTool : SettingFirstCreateComponentTool<GCodeEditor>
    {
        static GCodeEditorTool instance;

        /// <summary>
        /// Gets the singleton instance of G-code editor tool.
        /// </summary>
        public static GCodeEditorTool Instance
        {
            get
            {
                // Built on first access and reused on every later call.
                if (instance == null)
                {
                    instance = new GCodeEditorTool();
                }
                return instance;
            }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            // The id comes from GenerateComponentId, so this throws when the active workbench view
            // is not a graphics view.
            return FenviDor.Components.Parts.GCodeEditor.GCodeEditorInfo.CreateAsChild(this.GenerateComponentId(typeof(FenviDor.Components.Parts.GCodeEditor.GCodeEditorInfo)));
        }

        public GCodeEditorTool()
        {
        }
    }
}
