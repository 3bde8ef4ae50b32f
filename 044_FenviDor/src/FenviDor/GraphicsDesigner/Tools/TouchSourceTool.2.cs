/*
 * Supplies the designer tool that places a touch source component, using one shared instance whose
 * CreateModel builds a TouchSourceInfo child under an id generated for TouchSource.
 */
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class TouchSourceTool : SettingFirstCreateComponentTool<TouchSource>
    {
        private static TouchSourceTool _instance;

        public static TouchSourceTool Instance
        {
            get
            {
                // Only the first read builds the tool; every later read returns that same
                // instance.
                if (_instance == null)
                {
                    _instance = new TouchSourceTool();
                }
                return _instance;
            }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            return (FenviDor.GraphicsDesign.IGraphic)TouchSourceInfo.CreateAsChild(GenerateComponentId(typeof(TouchSource)));

        }
    }
}
